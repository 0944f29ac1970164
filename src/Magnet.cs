/*
 * Coin-tagged colliders with a CoinItem that enter more than 2 units ahead of this trigger on z
 * start flying toward it. Others are ignored.
 */
using BriroFen;
using UnityEngine;

public class Magnet : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag(GameDefine.ItemTagCoin))
		{
			CoinItem citem = col.GetComponent<CoinItem>();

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
