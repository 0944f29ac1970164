/*
 * Shows one day tile of the sign-in activity and handles signing it. InitItem sets the icon and
 * count, and picks one of five visual states (state sprite, mask and glow) from the server status.
 * A click sends a sign-on request at once for status 2, or for status 3 only after a confirmation
 * box and a diamond check against needDiamond. A canClick flag, restored by an Invoke 1.5 seconds
 * later, throttles clicks. The parent window finds tiles by GetDayID and calls UpateItemStatus
 * when a sign succeeds.
 */
using BriroFen;
using Protocol;
using UnityEngine;

namespace BriroFen
{
    public class SignRewardItem : MonoBehaviour
    {
        UISprite imgIcon;
        UILabel lblCnt;
        UISprite imgSignState;

        GameObject mask;
        GameObject light;

        int type;
        int status;
        int dayId;

        /// <summary>
        /// Diamond threshold for a make-up sign; it is compared only against the local
        /// GameData.diamond before the request is sent.
        /// </summary>
        int needDiamond = 20;

        /// <summary>
        /// Cleared on each click and restored by ResetCanClick 1.5 seconds later. InitItem also
        /// sets it back, so a rebuilt tile starts out clickable.
        /// </summary>
        bool canClick = true;

        void Awake()
        {
            imgIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Icon");
            lblCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Cnt");
            imgSignState = GameUtility.FindDeepChild<UISprite>(gameObject, "SignState");

            mask = GameUtility.FindDeepChild(gameObject, "Mask").gameObject;
            light = GameUtility.FindDeepChild(gameObject, "Light").gameObject;

            // The click listener sits on the tile root, so a click anywhere on the tile reaches
            // OnSignClick.
            UIEventListener.Get(gameObject).onClick = OnSignClick;
        }

        public void InitItem(int itemType, int itemDayId, int itemId, int itemCnt, int state)
        {
            canClick = true;

            type = itemType;
            status = state;
            dayId = itemDayId;

            imgIcon.spriteName = "item_" + itemId;
            lblCnt.text = itemCnt.ToString();
            // Status 4 is tested in a separate if, but the codes are distinct, so exactly one
            // branch runs for 0 to 4. Any other code leaves the overlays as the prefab or a
            // previous call set them.
            if (status == 0)    // 未签到，无额外图片
            {
                imgSignState.gameObject.SetActive(false);
                mask.SetActive(false);
                light.SetActive(false);
            }
            else if (status == 1)   // 已签到，显示已签到图片
            {
                imgSignState.spriteName = "image_yqd";
                imgSignState.gameObject.SetActive(true);
                mask.SetActive(true);
                light.SetActive(false);
            }
            else if (status == 2)   // 可签到，显示光效
            {
                imgSignState.gameObject.SetActive(false);
                mask.SetActive(false);
                light.SetActive(true);
            }
            else if (status == 3)   // 可花费钻石签到，显示可补签提示
            {
                imgSignState.spriteName = "image_kbq";
                imgSignState.gameObject.SetActive(true);
                mask.SetActive(true);
                light.SetActive(false);
            }

            if (status == 4)   // 已过期，显示未签到图片
            {
                imgSignState.spriteName = "image_wqd";
                imgSignState.gameObject.SetActive(true);
                mask.SetActive(true);
                light.SetActive(false);
            }

        }

        /// <summary>
        /// The throttle applies whatever the status, so a click on a signed or expired tile still
        /// blocks further clicks for 1.5 seconds.
        /// </summary>
        public void OnSignClick(GameObject go)
        {
            if (canClick)
            {
                if (status == 3)    // 可补签
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("sign_cost"), string.Empty, delegate(GameObject a)
                    {
                        // Confirm callback: with fewer diamonds than needDiamond, e.g. 15 against
                        // 20, the box is closed and the shortage tip is shown 0.5 seconds later.
                        // Exactly 20 passes and sends the request.
                        if (GameData.diamond < needDiamond)   // 如果钻石不够
                        {
                            UIManager.GetInstance().CloseMessageBox();
                            // Invoke finds the method by its name string, so renaming
                            // ShowDiamondNotEnoughTips or ResetCanClick breaks these calls without
                            // a compile error.
                            Invoke("ShowDiamondNotEnoughTips", 0.5f);
                        }
                        else
                        {
                            Message.CG_ACTIVITY_SIGN_ON((int)type, dayId);
                            UIManager.GetInstance().CloseMessageBox();
                        }
                    }, string.Empty, delegate(GameObject a)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, new Vector3(0, 0, 0), 0F, NGUIText.Alignment.Center);
                }
                else if (status == 2)   // 可直接签到
                {
                    Message.CG_ACTIVITY_SIGN_ON((int)type, dayId);
                }

                canClick = false;
                Invoke("ResetCanClick", 1.5f);
            }
        }

        public void ResetCanClick()
        {
            canClick = true;
        }

        public void ShowDiamondNotEnoughTips()
        {
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("your_diamond_not_enough"), 1.0f);
        }

        public int GetDayID()
        {
            return dayId;
        }

        /// <summary>
        /// Only 1 is acted on. It applies the signed look and stores the new status, so later
        /// clicks no longer take the status 2 or 3 paths.
        /// </summary>
        public void UpateItemStatus(int _status)
        {
            if (_status == 1)   // 已签到，显示已签到图片
            {
                imgSignState.spriteName = "image_yqd";
                imgSignState.gameObject.SetActive(true);
                mask.SetActive(true);
                light.SetActive(false);

                status = _status;
            }
        }   
    }
}
