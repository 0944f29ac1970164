/*
 * Starts moving every Item that enters, and also plays the coin animation for coin-tagged items
 * that have an itemRotate.
 */
using UnityEngine;

public class CoinRotation : MonoBehaviour {
    void OnTriggerEnter(Collider col)
    {
        Item item = col.GetComponent<Item>();
        if ((bool)item)
        {
            item.StartMove();

            if (col.CompareTag(GameDefine.ItemTagCoin) && item.itemRotate != null)
            {
                item.itemRotate.PlayCoin();
            }
        }
    }
}
