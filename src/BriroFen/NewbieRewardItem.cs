/*
 * Shows one day's row of the newbie offer activity. InitItem fills the day label and up to two
 * reward icons with counts, and uses the server status code to choose between the claim button and
 * a status sprite. Clicking the claim button sends a sign-on request with the stored type and day.
 * The parent window later finds the row through GetDayID and calls UpateItemStatus once the claim
 * comes back. Clicking the status sprite only shows a tip when the stored status is 0.
 */
using System.Collections.Generic;
using BriroFen;
using Protocol;
using UnityEngine;

namespace BriroFen
{
    public class NewbieRewardItem : MonoBehaviour
    {
        UILabel lblDay;

        UISprite imgIcon1;
        UILabel lblCnt1;

        UISprite imgIcon2;
        UILabel lblCnt2;
        GameObject btnGet;
        UISprite btnState;

        GameObject item1;
        GameObject item2;

        int type;
        int dayId;
        int status;

        void Awake()
        {
            lblDay = GameUtility.FindDeepChild<UILabel>(gameObject, "Day/lblDay");
            imgIcon1 = GameUtility.FindDeepChild<UISprite>(gameObject, "Item1/Icon");
            lblCnt1 = GameUtility.FindDeepChild<UILabel>(gameObject, "Item1/Cnt");
            imgIcon2 = GameUtility.FindDeepChild<UISprite>(gameObject, "Item2/Icon");
            lblCnt2 = GameUtility.FindDeepChild<UILabel>(gameObject, "Item2/Cnt");
            // BtnGet, Item1 and Item2 are dereferenced with .gameObject at once, so those children
            // must exist in the prefab or Awake throws.
            btnGet = GameUtility.FindDeepChild(gameObject, "BtnGet").gameObject;
            btnState = GameUtility.FindDeepChild<UISprite>(gameObject, "BtnState");
            item1 = GameUtility.FindDeepChild(gameObject, "Item1").gameObject;
            item2 = GameUtility.FindDeepChild(gameObject, "Item2").gameObject;

            UIEventListener.Get(btnGet).onClick = OnGetClick;
            UIEventListener.Get(btnState.gameObject).onClick = OnStateClick;
        }

        /// <summary>
        /// Stores type, day and status for the click handlers and for lookups by the parent window.
        /// The day label reads the localisation key built from the id, e.g. day 3 reads key day_3.
        /// </summary>
        public void InitItem(int itemType, int itemDayId, int itemStatus, List<PRewardItem> rewards)
        {
            type = itemType;
            dayId = itemDayId;
            status = itemStatus;
            lblDay.text = OTManager.Get("day_" + dayId);

            // With an empty reward list neither item slot is touched, so both keep whatever active
            // state the prefab or an earlier call left. With one reward the second slot is hidden,
            // and rewards beyond the second are never shown.
            if (rewards.Count > 0)
            {
                item1.SetActive(true);
                // The icon sprite name is built from the item id, e.g. item 1001 gives sprite
                // item_1001.
                imgIcon1.spriteName = "item_" + rewards[0].itemId;
                lblCnt1.text = rewards[0].cnt.ToString();

                if (rewards.Count >= 2)
                {
                    item2.SetActive(true);
                    imgIcon2.spriteName = "item_" + rewards[1].itemId;
                    lblCnt2.text = rewards[1].cnt.ToString();
                }
                else
                {
                    item2.SetActive(false);
                }
            }

            // Only codes 0, 1, 2 and 4 change the buttons, and any other code leaves both as they
            // were. Code 2 is the only case that shows the claim button.
            if (status == 0)    // 未达成
            {
                btnGet.SetActive(false);
                btnState.gameObject.SetActive(true);
                btnState.spriteName = "button_wlq";
            }
            else if (status == 1)   // 已领取
            {
                btnGet.SetActive(false);
                btnState.gameObject.SetActive(true);
                btnState.spriteName = "button_ylq";
            }
            else if (status == 2)   // 可领取
            {
                btnGet.SetActive(true);
                btnState.gameObject.SetActive(false);
            }
            else if (status == 4)   // 已过期
            {
                btnGet.SetActive(false);
                btnState.gameObject.SetActive(true);
                btnState.spriteName = "button_ygq";
            }
        }

        public void OnGetClick(GameObject go)
        {
            // The request carries only the stored type and day; the row's look changes only when
            // UpateItemStatus is called afterwards.
            Message.CG_ACTIVITY_SIGN_ON((int)type, dayId);
        }

        public int GetDayID()
        {
            return dayId;
        }

        /// <summary>
        /// Only status 1 is acted on: it swaps the claim button for the status sprite, and any
        /// other value is ignored.
        /// </summary>
        public void UpateItemStatus(int _status)
        {
            if (_status == 1)   // 已领取
            {
                btnGet.SetActive(false);
                btnState.gameObject.SetActive(true);
                btnState.spriteName = "button_ylq";
            }
        }   

        public void OnStateClick(GameObject go)
        {
            // The tip appears only for status 0; clicks in the other states do nothing.
            if (status == 0)
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("can_not_get_reward"), 1.5f);
        }
    }
}
