/*
 * Marks this object's position in the editor with a colored gizmo sphere of radius 0.1.
 */
using UnityEngine;

public class PointSelection : MonoBehaviour
{
	public Color color;
	
	public void OnDrawGizmos()
	{
		Gizmos.color = this.color;
		Gizmos.DrawSphere(this.transform.position, 0.1f);
	}
}
