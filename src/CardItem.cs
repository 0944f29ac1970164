/*
 * Checks a collected card against the first entry of GameData.GoalCardItemIDs, which
 * CardTriggerItem fills. A correct card is removed from the list and reported as right. A wrong
 * card ends the run on the normal road. On the special platform a wrong card is removed instead
 * and costs wrongCardMinusScore. A card hit within 8 units along z of the last accepted card is
 * ignored.
 */
using UnityEngine;
using BriroFen;

public class CardItem : Item 
{

    public override void ItemGet()
    {
        base.ItemGet();

        HitCard();
    }
    private void HitCard()
    {
        //8m以上
        if (Mathf.Abs(transform.position.z - PatternSystem.instance.curHitCarPos) < 8f)
            return;
        
        PatternSystem.instance.curHitCarPos = transform.position.z;
        
		// With no goals left, the position is still recorded but the card is not hidden.
		if (GameData.GoalCardItemIDs.Count == 0)
            return;
        
		int goalCardItemID = GameData.GoalCardItemIDs[0];
        //the item fit the goal
        if (itemID == goalCardItemID)
        {
            //「特例の道」では、運を試すシステムは発動しない
            if (!SpecialPlatformManager.instance.isSpPlatform)
            {
                Debug.Log("Right ! right id = " + goalCardItemID + ", getid = " + itemID);
                GameData.GoalCardItemIDs.RemoveAt(0);
                UIManager.GetInstance().GetGameWindowScript<UIMatchingKapai>(WindowID.WindowID_Matching_Kapai).HitKapai(true);

                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_KAPAI_RIGHT, 1f);

                //配当獲得枚数
                GameAttribute.gameAttribute.cardNum += 1;
            }
            //「特例の道」中に正解した場合
            else
            {
                GameData.GoalCardItemIDs.RemoveAt(0);
                UICardObj.instance.HitKapai(true);

                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_KAPAI_RIGHT, 1f);
            }
        }
        //wrong
        else
        {
            //「特例の道」では、運を試すシステムは発動しない
            if (!SpecialPlatformManager.instance.isSpPlatform)
            {
                Debug.Log("Wrong ! right id = " + goalCardItemID + ", getid = " + itemID);
                // On the normal road a wrong card ends the game and leaves the goal list as it is.
                GameAttribute.gameAttribute.isOver = true;
                GameAttribute.gameAttribute.JugeGameIsSuccess(true);
                UIManager.GetInstance().GetGameWindowScript<UIMatchingKapai>(WindowID.WindowID_Matching_Kapai).HitKapai(false);

                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_KAPAI_WRONG, 1f);
            }
            //「特例の道」で間違った場合
            else
            {
                GameData.GoalCardItemIDs.RemoveAt(0);
                UICardObj.instance.HitKapai(false);

                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_KAPAI_WRONG, 1f);

                SpecialPlatformManager.score -= SpecialPlatformManager.instance.wrongCardMinusScore;
            }
        }

        // Extra items go back to ExtraItemManager; other cards are hidden with HideObj.
        if (isExtra)
        {
            ExtraItemManager.instance.RemoveItem(gameObject);
        }
        else
        {
            HideObj();
        }
    }
}
