/*
 * Gem-tagged colliders with a GemItem that enter more than 2 units ahead on z start flying toward
 * this trigger.
 */
using UnityEngine;

public class MagnetGem : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag(GameDefine.ItemTagGem))
		{
			GemItem citem = col.GetComponent<GemItem>();

			if(citem != null)
			{
				if(col.transform.position.z > this.transform.position.z + 2)
				{
					citem.StartMagnet(this.gameObject);
				}
			}
		}
	}
}
