/*
 * Draws one row of the rank reward table: the rank or rank range, and up to three reward slots.
 * Awake caches the label, the three slot objects and their parent container, so it must run before
 * InitItem. InitItem fills slots in a fixed order: diamonds, coins, experience, honor, then an
 * item. It then shifts the container sideways so that fewer filled slots still sit in place.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using BriroFen;

namespace BriroFen
{
    public class RankRewardItem : MonoBehaviour
    {
        private UILabel lblRank;
        private GameObject reward;
        private List<GameObject> rewards = new List<GameObject>();
        /// <summary>
        /// This is the horizontal step per unused slot. The container moves two steps with one
        /// reward and one step with two rewards.
        /// </summary>
        private float offsetX = 85f;

        private void Awake()
        {
            lblRank = GameUtility.FindDeepChild<UILabel>(gameObject, "rankValue");

            // Slots are stored in the order reward1, reward2, reward3, and that is the order in
            // which rewards fill them.
            for (int i = 1; i <= 3; i++)
            {
                rewards.Add(GameUtility.FindDeepChild(gameObject, "reward/reward" + i).gameObject);
            }

            reward = GameUtility.FindDeepChild(gameObject, "reward").gameObject;
        }

        public void InitItem(ConfigData.BillboardItem itemData)
        {
            // A single rank shows as "5"; a range such as 4 to 10 shows as "4-10".
            if (itemData.startRank == itemData.endRank)
            {
                lblRank.text = itemData.startRank.ToString();
            }
            else
            {
                lblRank.text = itemData.startRank.ToString() + "-" + itemData.endRank.ToString();
            }

            // index counts the filled slots and is also the next free slot.
            int index = 0;

            // Diamonds, coins and experience come first and can take at most three slots, so these
            // blocks need no capacity check.
            if (itemData.rewardDiamond > 0)
            {
                UISprite icon = GameUtility.FindDeepChild<UISprite>(rewards[index], "icon");
                UILabel lblValue = GameUtility.FindDeepChild<UILabel>(rewards[index], "value");

                icon.spriteName = "item_2";
                lblValue.text = "x" + itemData.rewardDiamond.ToString();

                rewards[index].SetActive(true);
                index++;
            }

            if (itemData.rewardCoin > 0)
            {
                UISprite icon = GameUtility.FindDeepChild<UISprite>(rewards[index], "icon");
                UILabel lblValue = GameUtility.FindDeepChild<UILabel>(rewards[index], "value");

                icon.spriteName = "item_1";
                lblValue.text = "x" + itemData.rewardCoin.ToString();

                rewards[index].SetActive(true);
                index++;
            }

            if (itemData.rewardExp > 0)
            {
                UISprite icon = GameUtility.FindDeepChild<UISprite>(rewards[index], "icon");
                UILabel lblValue = GameUtility.FindDeepChild<UILabel>(rewards[index], "value");

                icon.spriteName = "item_3";
                lblValue.text = "x" + itemData.rewardExp.ToString();

                rewards[index].SetActive(true);
                index++;
            }
            if (itemData.rewardHonor > 0)
            {
                // If all three slots are already used, honor is dropped. The method returns before
                // the repositioning step, so the container keeps its previous position.
                if (index >= 3)
                    return;

                UISprite icon = GameUtility.FindDeepChild<UISprite>(rewards[index], "icon");
                UILabel lblValue = GameUtility.FindDeepChild<UILabel>(rewards[index], "value");

                icon.spriteName = "item_4";
                lblValue.text = "x" + itemData.rewardHonor.ToString();

                rewards[index].SetActive(true);
                index++;
            }
            // Both the id and the count must be positive. The icon name comes from the id, so id 7
            // gives "item_7".
            if (itemData.rewardItemId > 0 && itemData.rewardItemCnt > 0)
            {
                if (index >= 3)
                    return;

                UISprite icon = GameUtility.FindDeepChild<UISprite>(rewards[index], "icon");
                UILabel lblValue = GameUtility.FindDeepChild<UILabel>(rewards[index], "value");

                icon.spriteName = "item_" + itemData.rewardItemId;
                lblValue.text = "x" + itemData.rewardItemCnt.ToString();

                rewards[index].SetActive(true);
                index++;
            }

            Vector3 pos;

            // With one reward x is 170 (2 × 85), with two it is 85, and with three or none it is
            // 0.
            if (index == 1)
                pos = new Vector3(offsetX * 2, 0, 0);
            else if (index == 2)
                pos = new Vector3(offsetX, 0, 0);
            else
                pos = Vector3.zero;

            reward.transform.localPosition = pos;
        }

    }//class end.
}
