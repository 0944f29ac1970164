/*
 * Fuel can: collecting it plays the pickup sound, adds addOil to the pending oil change, caps that
 * at the car's oil value, and hides the can.
 */
using UnityEngine;


/*
 *时间  2014-07-15
 *描述  油桶类
 */

public class OilTankItem : Item
{
	public int addOil;        //加油量

    public override void ItemGet()
    {
        base.ItemGet();
        HitOil();
    }

    private void HitOil()
    {
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_ITEM, 1f);
        GameAttribute.gameAttribute.oilChange += addOil;

        if (GameAttribute.gameAttribute.oilChange > GameData.myCar.oil)
        {
            GameAttribute.gameAttribute.oilChange = GameData.myCar.oil;
        }

        HideObj();
    }
}
