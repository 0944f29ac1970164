/*
 * Sends gem bombs and cars that enter more than 2 units ahead on z flying through Fly(). Anything
 * else, or a target without the matching component, is ignored. Controller.PowerHit enables this
 * trigger for 0.2 s when it is called with a nonzero type.
 */
using UnityEngine;

public class RewardOut : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag(GameDefine.ItemGemBomb))
		{
			GemZhadanItem citem = col.GetComponent<GemZhadanItem>();

			if(citem != null)
			{
				if(col.transform.position.z > this.transform.position.z + 2)
				{
					citem.Fly();
				}
			}
		}
		else if(col.CompareTag(GameDefine.ItemTagCar))
        {
            CarItem citem = col.GetComponent<CarItem>();

            if (citem != null)
            {
                if (col.transform.position.z > this.transform.position.z + 2)
                {
                    citem.Fly();
                }
            }
        }
	}
}
