/// <summary>
/// UI table arranges its child widgets in an automatically adjusting table.
/// </summary>

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Table that orders its rows by TaskIndex.index when index sorting is selected.
/// </summary>
public class MyTable : UITable {

	
	/// <summary>
	/// Any other sorting mode leaves the list in its current order.
	/// </summary>
	protected override void Sort (List<Transform> list)
	{
		if (sorting == Sorting.Index)
		{
			Debug.Log("sorted by Index");
			list.Sort(SortByIndex);
		}
	}
	
	/// <summary>
	/// Every row must carry a TaskIndex component.
	/// </summary>
	int SortByIndex(Transform g1, Transform g2)
	{
		return g1.GetComponent<TaskIndex>().index.CompareTo(g2.GetComponent<TaskIndex>().index);
	}
}
