/*
 * Keeps its game object alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDel : MonoBehaviour 
{
	
	void Start () 
	{
        DontDestroyOnLoad(this.gameObject);
	}
	
}
