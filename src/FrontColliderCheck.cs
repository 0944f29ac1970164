/*
 * Collects any Item that enters this trigger through ItemGet. For car-tagged items it first sets
 * Controller.instace.isFrontCollider, which is true only when the car is at or ahead of this
 * trigger on z.
 */
using UnityEngine;

public class FrontColliderCheck : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		Item citem = col.GetComponent<Item>();
		if(null != citem)
		{
			//最前面的车辆，解除检测
			if(col.CompareTag(GameDefine.ItemTagCar))
			{
				if(transform.position.z > col.transform.position.z)
				{
					Controller.instace.isFrontCollider = false;
				}
				else
				{
					Controller.instace.isFrontCollider = true;
				}
			}

			citem.ItemGet();
		}
	}
}
