/*
 * Launches cars and gem bombs that touch this trigger while more than 2 units ahead of it in world
 * z by calling Fly on their CarItem or GemZhadanItem; objects at or behind that line are ignored.
 */
using UnityEngine;

public class SpringShieldOver : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(GameDefine.ItemTagCar))
        {
            CarItem carItem = col.GetComponent<CarItem>();
            if (carItem != null)
            {
                // Example: with the shield at z 10, a car at z 12.5 is launched, but one at
                // exactly z 12 is not.
                if(col.transform.position.z>(transform.position.z + 2))
                {
                    carItem.Fly();
                }               
            }
        }
        else if(col.CompareTag(GameDefine.ItemGemBomb))
        {
            GemZhadanItem item = col.GetComponent<GemZhadanItem>();
            if (item != null)
            {
                if (col.transform.position.z > (transform.position.z + 2))
                {
                    item.Fly();
                }
            }
        }   
    }
}
