/*
 * Pickup that starts the plane AI through ZhancheAILogic when collected, then hides itself.
 */
using UnityEngine;


/*
 *时间  2014-03-27
 *描述  飞机触发物品
 */

public class PlaneTriggerItem : Item
{
	public GameObject planePref;

    public override void ItemGet()
    {
        base.ItemGet();
        HitPlaneTrigger();
    }

    private void HitPlaneTrigger()
    {
        Debug.Log("start plane AI");
        ZhancheAILogic.instance.StartPlaneAI();
        HideObj();
    }

}
