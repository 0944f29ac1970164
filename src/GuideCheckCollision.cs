/*
 * While the guide task is G_GUIDE_MATCH, a car-tagged Item entering this trigger advances the
 * guide and sends the guide event to the UI root's UIModelEvent.
 */
using UnityEngine;

public class GuideCheckCollision : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		Item citem = col.GetComponent<Item>();
		if(null != citem)
		{
			if(col.CompareTag(GameDefine.ItemTagCar))
			{
				if(GameModel.getInstance().guide.Task == GuideEnum.G_GUIDE_MATCH)
				{
					//新手引导
					GuideManager.instance.CheckNextGuide();
					GuideManager.instance.SendGuideEvent(BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>());
				}
			}
		}
	}
}
