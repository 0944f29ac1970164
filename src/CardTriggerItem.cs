/*
 * Starts a card round. It shares its ID pool with GameData, then draws cardNum goal IDs at random
 * from the pool. It notifies PatternSystem and opens the card display: the matching window on the
 * normal road, or a centred card view on the special platform.
 */
using UnityEngine;
using System.Collections.Generic;
using BriroFen;

public class CardTriggerItem : Item 
{
    public int cardNum = 3;
    public List<int> cardItemIDs = new List<int>();

    /// <summary>
    /// This is static, so every trigger shares it, and it is filled from Controller on first use.
    /// </summary>
    public static GameObject player;

    public override void ItemGet()
    {
        base.ItemGet();

        HitCardTrigger();
    }
    private void HitCardTrigger()
    {
        if (null == player)
            player = Controller.instace.gameObject;
        
        // A List is a reference type, so GameData now holds the very list this trigger owns, not a
        // copy.
        GameData.CardItemIDs = cardItemIDs;

        GameData.GoalCardItemIDs = new List<int>(cardNum);

        for (int index = 0; index < cardNum;index++)
        {
            // Each draw is independent, so the same ID can appear more than once among the goals.
            int rand = MyRandom.Range(0, cardItemIDs.Count);
            GameData.GoalCardItemIDs.Add(cardItemIDs[rand]);
            Debug.Log("card id = " + GameData.GoalCardItemIDs[index]);
        }
        
        PatternSystem.instance.OnCardTriggerEnter();
        
        //「特例の道」では、運を試すシステムは発動しない
        if (!SpecialPlatformManager.instance.isSpPlatform)
        {
            // The container is closed before it is opened, so it shows only the new goals.
            UIManager.GetInstance().GetGameWindowScript<UIMatchingKapai>(WindowID.WindowID_Matching_Kapai).CloseKapaiContainer();
			UIManager.GetInstance().GetGameWindowScript<UIMatchingKapai>(WindowID.WindowID_Matching_Kapai).OpenKapaiContainer(GameData.GoalCardItemIDs);
        }
        //「特例の道」では、画面中央に表示
        else
        {
            UICardObj.instance.CloseCard();
            UICardObj.instance.ShowCard(new Vector3(0f, 0f, 0f));
            UICardObj.instance.OpenKapaiContainer(GameData.GoalCardItemIDs);
        }
        HideObj();
    }
}
