/*
 * Collects any collider carrying an Item component that enters this side trigger, clearing the
 * controller's front-collision flag first.
 */
using UnityEngine;

public class SideColliderCheck : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        Item item = col.GetComponent<Item>();
        if (null != item)
        {
            Controller.instace.isFrontCollider = false;//控制器脱离前面碰触检测
            item.ItemGet();//物品响应
        }
    }
}
