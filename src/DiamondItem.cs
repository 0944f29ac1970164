/*
 * Adds diamondAdd diamonds when collected, then hides the pickup.
 */
using UnityEngine;

public class DiamondItem : Item 
{
    public int diamondAdd;

    public override void ItemGet()
    {
        base.ItemGet();

        HitDiamond();
    }
    private void HitDiamond()
    {
        GameAttribute.gameAttribute.diamond += diamondAdd;
        HideObj();
    }
}
