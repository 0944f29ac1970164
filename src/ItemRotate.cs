/*
 * Plays and stops the coin animation on this object's Animation component, which must be present.
 */
using UnityEngine;


/*
 *时间  2013-12-18
 *描述  掉落物品类
 */

public class ItemRotate : MonoBehaviour
{
    public void PlayCoin()
    {
        GetComponent<Animation>().Play("CoinAnimation");
    }

    public void Reset()
    {
        GetComponent<Animation>().Stop();
    }

}
