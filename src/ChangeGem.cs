/*
 * Swaps a gem entering this trigger for a pooled gem with the itemID of the changeGem prefab. The
 * new gem is moved onto the old one's position.
 */
using UnityEngine;

public class ChangeGem : MonoBehaviour {
    public GameObject changeGem;
    void OnTriggerEnter(Collider col){
        if (col.CompareTag(GameDefine.ItemTagGem)){
            GameObject objGem = PatternSystem.instance.GetItem(changeGem.GetComponent<GemItem>().itemID);
            if (objGem != null){
                GemItem gem = objGem.GetComponent<GemItem>();
                objGem.transform.position = col.gameObject.transform.position;
                // Only when the old gem is more than 2 units ahead of the controller in z is the
                // old gem hidden and the new one handed to the platform.
                if (col.transform.position.z > Controller.instace.transform.position.z + 2){
                    col.gameObject.GetComponent<GemItem>().HideObj();
                    PatternSystem.instance.AddItemToPlatform(objGem.transform.gameObject);
                }
            }
        }
    } 
}
