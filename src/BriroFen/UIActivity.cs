/*
 * Runs the activity window. On awake it builds the tab list from the BtnGrid children whose number
 * matches a type in GameData.activityTypes. On each show it requests the first type's item list
 * from the server. The reply arrives through UpdateView, which fills content1 with SignRewardItem
 * tiles for type 1 or content2 with NewbieRewardItem rows for type 2, using coroutines that
 * destroy the old children and wait a frame first. Claim results arrive through
 * UpdateRewardItemStatus, which updates the matching tile, the sign counter and the bonus blink,
 * then clears the type's reward flag and refreshes the hot markers. curSelectIndex indexes both
 * btnSelectGroup and GameData.activityTypes, so the code relies on tab order matching that list's
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

namespace BriroFen
{
    public class UIActivity : UIBaseWindow
    {
        public GameObject signRewardItemTemplate;
        public GameObject NewbieRewardItemTemplate;

        GameObject btnClose;

        GameObject commontContent;
        GameObject content0;
        GameObject content1;
        GameObject content2;

        GameObject selectGrid;
        int activityCount;

        UILabel titleName;

        GameObject btnGetReward;

        /// <summary>
        /// Holds only the tabs whose type is present, in BtnSelect number order; a tab's position
        /// in this list is the index stored in curSelectIndex.
        /// </summary>
        List<GameObject> btnSelectGroup = new List<GameObject>();
        List<SignRewardItem> signItemScriptList = new List<SignRewardItem>(); // 签到活动每日物品组
        List<NewbieRewardItem> newbieItemScriptList = new List<NewbieRewardItem>();   // 新手特惠每日物品组

        int curSelectIndex; // 当前选中的活动分类
        int needSignCnt;    // 签到活动需要签到的次数

        int curSignCnt = 0; // 当前的签到次数

        /// <summary>
        /// The entry with dayId 0 from the sign list. It gets no tile and is claimed through
        /// btnGetReward instead.
        /// </summary>
        PActivityItem signAllRewardItem;    // 签到活动总额外奖励信息

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Activity;

            InitWindowData();

            base.InitWindowOnAwake();

            curSelectIndex = 0;

            btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;

            content0 = GameUtility.FindDeepChild(gameObject, "Content0").gameObject;
            content1 = GameUtility.FindDeepChild(gameObject, "Content1").gameObject;
            content2 = GameUtility.FindDeepChild(gameObject, "Content2").gameObject;

            selectGrid = GameUtility.FindDeepChild(gameObject, "BtnSelectGroup/SelectPanel/BtnGrid").gameObject;
            // The tab count is the number of BtnGrid children. Buttons must be named BtnSelect1 up
            // to that count, and button i stands for activity type i.
            activityCount = selectGrid.GetComponent<Transform>().childCount;

            // Example: with three children and activity types 1 and 3, BtnSelect1 and BtnSelect3
            // are kept at indexes 0 and 1, and BtnSelect2 is hidden.
            for (int i = 1; i <= activityCount; i++)
            {
                GameObject btnSelect = GameUtility.FindDeepChild(gameObject, "BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect" + i).gameObject;
                bool _hide = true;

                for (int j = 0; j < GameData.activityTypes.Count; j++)
                {
                    if (GameData.activityTypes[j].type == i)
                    {
                        btnSelectGroup.Add(btnSelect);
                        btnSelect.SetActive(true);
                        _hide = false;

                        break;
                    }
                }

                if (_hide)
                    btnSelect.SetActive(false);
            }

            // Lays out the grid again after the tabs' active states have changed.
            selectGrid.GetComponent<UIGrid>().Reposition();
            UpdateSelectBtnState(curSelectIndex);

            commontContent = GameUtility.FindDeepChild(gameObject, "CommonContent").gameObject;

            titleName = GameUtility.FindDeepChild<UILabel>(gameObject, "CommonContent/Title2/lblName");

            btnGetReward = GameUtility.FindDeepChild(gameObject, "CommonContent/BtnGetReward").gameObject;


            UIEventListener.Get(btnClose).onClick = delegate (GameObject a)
            {
                UIManager.GetInstance().ReturnWindow();
            };

            for (int i = 0; i < btnSelectGroup.Count; i++)
            {
                UIEventListener.Get(btnSelectGroup[i]).onClick = OnSelectClick;
            }

            UIEventListener.Get(btnGetReward).onClick = OnGetSignAllRewardClick;
        }

        public override void InitWindowData()
        {
            base.InitWindowData();

            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.windowType = UIWindowType.Normal;
        }

        public override void ShowWindow()
        {
            // Each show resets to the first tab, with only content0 visible until the server reply
            // reaches UpdateView. With no activity types, no request is sent.
            base.ShowWindow();

            curSelectIndex = 0;
            content0.SetActive(true);
            content1.SetActive(false);
            content2.SetActive(false);
            commontContent.SetActive(false);

            UpdateHotState();
            if (GameData.activityTypes.Count > 0)
                Message.CG_ACTIVITY_LIST(GameData.activityTypes[curSelectIndex].type);
        }

        /// <summary>
        /// Stops the bonus blink before refilling, so it cannot keep toggling the icon while
        /// another tab is shown. StopCoroutine by name only stops coroutines started with the same
        /// string, and that is how the blink is always started here. Types other than 1 and 2 only
        /// refresh the tab highlight.
        /// </summary>
        public void UpdateView(int type, List<PActivityItem> actItems)
        {
            UpdateSelectBtnState(curSelectIndex);

            StopCoroutine("_GetSignAllRewardIconBlink");

            if (type == 1)
                ShowContenOne(actItems);
            else if (type == 2)
                ShowContenTwo(actItems);
        }

        public override void HideWindow(Action onComplete)
        {
            base.HideWindow(onComplete);
            StopCoroutine("_GetSignAllRewardIconBlink");
        }

        /// <summary>
        /// Example: with 30 days needed and 28 signed, the tip asks for 30 sign-ins. At 30 of 30
        /// the bonus is requested as day 0 of TYPE_SIGN, but only while its status is still 0;
        /// otherwise the already-claimed tip shows.
        /// </summary>
        public void OnGetSignAllRewardClick(GameObject go)
        {
            if (curSignCnt < needSignCnt)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("need_sign_cnt_tips", needSignCnt.ToString()), 1.5f);
            }
            else if (signAllRewardItem != null && curSignCnt == needSignCnt)
            {
                if (signAllRewardItem.status == 0)
                    Message.CG_ACTIVITY_SIGN_ON((int)Activity.TYPE_SIGN, signAllRewardItem.dayId);
                else
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("reward_has_got"), 1.5f);
            }
        }

        /// <summary>
        /// Clicking the current tab sends nothing. A new tab stores its index and requests that
        /// type's list, and its highlight changes only when UpdateView runs.
        /// </summary>
        public void OnSelectClick(GameObject go)
        {
            for (int i = 0; i < btnSelectGroup.Count; i++)
            {
                if (btnSelectGroup[i] == go)
                {
                    if (curSelectIndex != i)
                    {
                        curSelectIndex = i;
                        Message.CG_ACTIVITY_LIST(GameData.activityTypes[curSelectIndex].type);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Each tab needs children named name1 (shown when selected) and name2 (shown otherwise).
        /// </summary>
        public void UpdateSelectBtnState(int selectIndex)
        {
            for (int i = 0; i < btnSelectGroup.Count; i++)
            {
                if (i == selectIndex)
                {
                    btnSelectGroup[i].GetComponent<UISprite>().spriteName = "common_tab_h";
                    GameUtility.FindDeepChild(btnSelectGroup[i], "name1").gameObject.SetActive(true);
                    GameUtility.FindDeepChild(btnSelectGroup[i], "name2").gameObject.SetActive(false);
                }
                else
                {
                    btnSelectGroup[i].GetComponent<UISprite>().spriteName = "common_tab_n";
                    GameUtility.FindDeepChild(btnSelectGroup[i], "name1").gameObject.SetActive(false);
                    GameUtility.FindDeepChild(btnSelectGroup[i], "name2").gameObject.SetActive(true);
                }
            }
        }

        // 签到活动
        public void ShowContenOne(List<PActivityItem> actItems)
        {
            content0.SetActive(false);
            content1.SetActive(true);
            content2.SetActive(false);
            commontContent.SetActive(true);

            // The title uses the current month from TimeManager, e.g. month 5 reads key month_5
            // and passes its text into activity_title_1.
            string monthStr = "month_" + TimeManager.instance.GetNowTime().Month;
            titleName.text = OTManager.Get("activity_title_1", OTManager.Get(monthStr));

            btnGetReward.SetActive(true);

            StartCoroutine(FillSignRewardItem(actItems));
        }

        IEnumerator FillSignRewardItem(List<PActivityItem> actItems)
        {
            UILabel lblTip1 = GameUtility.FindDeepChild<UILabel>(content1, "Tip1/lblTip1");

            UIScrollView scrollView = GameUtility.FindDeepChild<UIScrollView>(content1, "ScrollView");
            Transform grid = GameUtility.FindDeepChild<Transform>(content1, "ScrollView/Grid");

            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop. The wait below lets the old tiles go before the grid is laid out again.
            for (int i = 0; i < grid.childCount; i++)
            {
                Destroy(grid.GetChild(i).gameObject);
            }

            yield return new WaitForEndOfFrame();  // 等一帧..
            grid.GetComponent<UIGrid>().Reposition();

            int signCnt = 0;
            signItemScriptList.Clear();

            for (int i = 0; i < actItems.Count; i++)
            {
                // A day 0 entry is the all-days bonus: it gets no tile and becomes
                // signAllRewardItem.
                if (actItems[i].dayId == 0) // 签到活动额外附赠
                {
                    signAllRewardItem = actItems[i];
                }
                else
                {
                    GameObject item = NGUITools.AddChild(grid.gameObject, signRewardItemTemplate);
                    item.SetActive(true);

                    if (actItems[i].status == 1)
                    {
                        signCnt++;  // 统计已签到的次数
                    }

                    SignRewardItem itemScript = item.GetComponent<SignRewardItem>();
                    // Each tile shows only the first reward of its entry, so every non-bonus entry
                    // needs at least one reward or this indexing throws.
                    itemScript.InitItem((int)Activity.TYPE_SIGN, actItems[i].dayId, actItems[i].rewards[0].itemId, actItems[i].rewards[0].cnt, actItems[i].status);

                    signItemScriptList.Add(itemScript);
                }
            }

            grid.GetComponent<UIGrid>().Reposition();
            scrollView.ResetPosition();

            // Example: 31 entries including the day 0 bonus gives needSignCnt 30; without a bonus,
            // all 31 entries count.
            if (signAllRewardItem != null)  // 存在额外附赠，确定额外附赠可领取的签到次数
            {
                needSignCnt = actItems.Count - 1;
            }
            else
            {
                needSignCnt = actItems.Count;
            }

            curSignCnt = signCnt;
            lblTip1.text = OTManager.Get("sign_count", curSignCnt.ToString());

            if (signAllRewardItem != null)
            {
                btnGetReward.gameObject.SetActive(true);

                // The blink starts only when every tile is signed and the bonus is still
                // unclaimed.
                if (curSignCnt == needSignCnt && signAllRewardItem.status == 0)
                {
                    StartCoroutine("_GetSignAllRewardIconBlink");
                }
            }
            else
            {
                btnGetReward.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Alternates the two bonus sprites every 0.75 seconds until it is stopped by name in
        /// UpdateView, HideWindow or UpdateRewardItemStatus.
        /// </summary>
        IEnumerator _GetSignAllRewardIconBlink()
        {
            int index = 0;
            UISprite icon = btnGetReward.GetComponent<UISprite>();
            while (true)
            {
                if (index == 0)
                {
                    icon.spriteName = "icon_bonus_1";
                    index = 1;
                }
                else if (index == 1)
                {
                    icon.spriteName = "icon_bonus_2";
                    index = 0;
                }
                yield return new WaitForSeconds(0.75f);
            }
        }

        // 新手特惠
        public void ShowContenTwo(List<PActivityItem> actItems)
        {
            content0.SetActive(false);
            content1.SetActive(false);
            content2.SetActive(true);
            commontContent.SetActive(true);

            titleName.text = OTManager.Get("activity_title_2");

            btnGetReward.SetActive(false);

            StartCoroutine(FillNewbieRewardItem(actItems));
        }

        /// <summary>
        /// Uses the same rebuild as FillSignRewardItem, but every entry becomes a row, including
        /// any with dayId 0, and each row receives its whole reward list.
        /// </summary>
        IEnumerator FillNewbieRewardItem(List<PActivityItem> actItems)
        {
            UIScrollView scrollView = GameUtility.FindDeepChild<UIScrollView>(content2, "ScrollView");
            Transform grid = GameUtility.FindDeepChild<Transform>(content2, "ScrollView/Grid");

            for (int i = 0; i < grid.childCount; i++)
            {
                Destroy(grid.GetChild(i).gameObject);
            }

            yield return new WaitForEndOfFrame();  // 等一帧..
            grid.GetComponent<UIGrid>().Reposition();

            newbieItemScriptList.Clear();

            for (int i = 0; i < actItems.Count; i++)
            {
                GameObject item = NGUITools.AddChild(grid.gameObject, NewbieRewardItemTemplate);
                item.SetActive(true);

                NewbieRewardItem itemScript = item.GetComponent<NewbieRewardItem>();

                itemScript.InitItem((int)Activity.TYPE_NEWBIE, actItems[i].dayId, actItems[i].status, actItems[i].rewards);

                newbieItemScriptList.Add(itemScript);
            }

            grid.GetComponent<UIGrid>().Reposition();
            scrollView.ResetPosition();
        }

        /// <summary>
        /// Called when a claim for the given type and day has come back with its new status.
        /// </summary>
        public void UpdateRewardItemStatus(int type, int dayId, int status)
        {
            if (type == (int)Activity.TYPE_SIGN)    // 签到
            {
                // The all-days bonus (day 0) is no tile: its claim is kept and its blink ends.
                if (dayId == 0 && signAllRewardItem != null)
                {
                    signAllRewardItem.status = status;
                    StopCoroutine("_GetSignAllRewardIconBlink");
                }
                // For day 0 no tile matches, since no tile is built for the bonus entry.
                for (int i = 0; i < signItemScriptList.Count; i++)
                {
                    if (signItemScriptList[i].GetDayID() == dayId)
                    {
                        signItemScriptList[i].UpateItemStatus(status);

                        // curSignCnt goes up by one for each matching tile update, whatever status
                        // is passed. The blink starts when the count reaches needSignCnt, e.g.
                        // going from 29 to 30 of 30.
                        curSignCnt++;

                        UILabel lblTip1 = GameUtility.FindDeepChild<UILabel>(content1, "Tip1/lblTip1");
                        lblTip1.text = OTManager.Get("sign_count", curSignCnt.ToString());

                        if (curSignCnt == needSignCnt && signAllRewardItem != null && signAllRewardItem.status == 0)
                        {
                            StartCoroutine("_GetSignAllRewardIconBlink");
                        }

                        break;
                    }
                }
            }
            else if (type == (int)Activity.TYPE_NEWBIE) // 新手特惠
            {
                for (int i = 0; i < newbieItemScriptList.Count; i++)
                {
                    if (newbieItemScriptList[i].GetDayID() == dayId)
                    {
                        newbieItemScriptList[i].UpateItemStatus(status);

                        break;
                    }
                }
            }

            // After any update the type's reward flag is set to 0 and the hot markers are
            // recomputed, even when no tile matched.
            GameData.SetActivityStatus(type, 0);
            UpdateHotState();
        }

        /// <summary>
        /// Tab i's hot marker follows GameData.activityTypes[i].rewardStatus: hidden for 0 and
        /// shown for any other value. Each tab needs a child named hot.
        /// </summary>
        public void UpdateHotState()
        {
            for (int i = 0; i < btnSelectGroup.Count; i++)
            {
                GameObject hot = GameUtility.FindDeepChild(btnSelectGroup[i], "hot").gameObject;

                if (GameData.activityTypes[i].rewardStatus == 0)
                    hot.SetActive(false);
                else
                    hot.SetActive(true);
            }
        }
    }
}
