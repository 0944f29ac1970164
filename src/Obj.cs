/*
 * Base component storing an object ID and kind, both hidden in the Inspector.
 */
using UnityEngine;

	
/*
 *时间  2013-12-19
 *描述  游戏基类
 */

public class Obj : MonoBehaviour
{
	public enum ObjType
	{
		Null = 0,
		ObjTypeHuman,
		ObjTypeItem,
	}
	
	[HideInInspector]
	public int objID;
	[HideInInspector]
	public ObjType objType;
}
