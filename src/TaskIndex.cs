/*
 * Stores a plain integer index on a GameObject; it defaults to 0.
 */
using UnityEngine;
using BriroFen;

public class TaskIndex :MonoBehaviour
{
	private int _index;
	
	public int index{
		get{return this._index;}
		set{this._index = value;}
	}
	
}
