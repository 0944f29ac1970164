/*
 * Trigger volume that starts a lane change on car, gem and bomb items entering it. Each item's own
 * road-type field chooses between the normal change and the "crasy" variant. Colliders with
 * another tag, no matching component, or any other road-type value are left alone.
 */
using UnityEngine;

public class CarChangeRoad : MonoBehaviour {
    
    void OnTriggerEnter(Collider col)
    {
        // Tags are checked first, so a collider is only ever treated as one kind of item, and
        // GetComponent runs just for the matching kind.
        if (col.CompareTag(GameDefine.ItemTagCar))
        {
            CarItem carItem = col.GetComponent<CarItem>();
            if (null != carItem)
            {
                // Only these two car types react; any other carType passes through with no call.
                if (carItem.carType == CarItem.CarItemTypeEnum.CarTypeChangeRoad)
                {
                    carItem.StartCarChangeRoad();
                }
                else if(carItem.carType == CarItem.CarItemTypeEnum.CarTypeCrasy){
                    carItem.StartCrasyCarChangeRoad();
                }
            }
        } else if (col.CompareTag(GameDefine.ItemTagGem)) {
            GemItem gemItem = col.GetComponent<GemItem>();
            if (null != gemItem)
            {
                if (gemItem.gemRoadType == GemItem.GemChangeRoadEnum.GemTypeChangeRoad)
                {
                    gemItem.StartGemChangeRoad();
                }
                else if (gemItem.gemRoadType == GemItem.GemChangeRoadEnum.GemTypeCrasy){
                    gemItem.StartCrasyCarChangeRoad();
                }
            }
        }
        else if (col.CompareTag(GameDefine.ItemGemBomb))
        {
            // Bomb items are found by the ItemGemBomb tag, and their enum values are named
            // differently from the gem ones.
            GemZhadanItem zhadanItem = col.GetComponent<GemZhadanItem>();
            if (null != zhadanItem)
            {
                if (zhadanItem.bombRoadType == GemZhadanItem.BombRoadEnum.BombChangeRoad)
                {
                    zhadanItem.StartGemChangeRoad();
                }
                else if (zhadanItem.bombRoadType == GemZhadanItem.BombRoadEnum.BombCrasy)
                {
                    zhadanItem.StartCrasyCarChangeRoad();
                }
            }
        }
    }
}
