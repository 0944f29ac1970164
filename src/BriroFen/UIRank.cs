/*
 * Runs the ranking window. It has four tabs, and the tab at zero-based index i maps to billboard
 * type i+1 in every server request and reply. Showing the window or switching tabs sends
 * CG_BILLBOARD_LIST. UpdateView then fills the list, and UpdateRewardStatus drives the claim
 * button; both ignore data for any type other than the current tab. Rank rows are reused children
 * of a grid, and Update loads head images only for the rows near the scroll position. The rule
 * panel builds reward-tier rows from the config list for the current tab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using BriroFen;

namespace BriroFen
{
    public class UIRank : UIBaseWindow
    {
        private GameObject btnClose;
        /// <summary>
        /// These four arrays share the tab index 0–3 and are filled in InitWindowOnAwake from Btn1
        /// to Btn4.
        /// </summary>
        private GameObject[] btnSelect = new GameObject[4];
        private GameObject[] redHots = new GameObject[4];
        private UISprite[] imgBtnName = new UISprite[4];
        private GameObject btnRule;
        private GameObject btnGetReward;

        private UILabel myRanking;
        private UIScrollView scrollView;
        private Transform itemsGrid;
        public GameObject itemTemplate;

        private GameObject RulePanel;
        private GameObject btnRuleClose;
        private UISprite imgRuleTitle;
        private UILabel lblRuleMsg;
        private UIScrollView rewardScroll;
        private Transform ruleGrid;
        public GameObject rewardItemTemplate;

        /// <summary>
        /// This is the zero-based tab index; every message adds 1 to it to get the billboard type.
        /// </summary>
        private int currentSelectIndex;

        private List<UIRankItem> rankItemList = new List<UIRankItem>();
        /// <summary>
        /// This is the number of rows from the first visible row that Update asks to load head
        /// images.
        /// </summary>
        private int showItemCount = 7;
        private float itemHeight;
        /// <summary>
        /// curRewardStatus and myLastRank are the last values accepted by UpdateRewardStatus. The
        /// claim button reads them, and ShowWindow and a tab switch reset them.
        /// </summary>
        private int curRewardStatus;
        private int myLastRank;

        /// <summary>
        /// This is true while the blink coroutine is running, which stops UpdateRewardStatus from
        /// starting a second one.
        /// </summary>
        private bool isRewardIcon;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Rank;
            // windowData is filled before the base setup runs.
            InitWindowData();
            base.InitWindowOnAwake();

            currentSelectIndex = 0;

            btnClose = GameUtility.FindDeepChild(gameObject, "RankPanel/BtnClose").gameObject;

            for (int i = 0; i < 4; i++)
            {
                string path = "RankPanel/BtnGrup/Btn" + (i + 1);
                btnSelect[i] = GameUtility.FindDeepChild(gameObject, path).gameObject;
                redHots[i] = GameUtility.FindDeepChild(gameObject, path + "/Hot").gameObject;
                imgBtnName[i] = GameUtility.FindDeepChild<UISprite>(gameObject, path + "/btnName");
            }

            btnRule = GameUtility.FindDeepChild(gameObject, "RankPanel/Content/BtnRule").gameObject;
            btnGetReward = GameUtility.FindDeepChild(gameObject, "RankPanel/Content/BtnGetReward").gameObject;

            myRanking = GameUtility.FindDeepChild<UILabel>(gameObject, "RankPanel/Content/lblMyRank");
            scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "RankPanel/Content/ItemScrollView");
            itemsGrid = GameUtility.FindDeepChild<Transform>(gameObject, "RankPanel/Content/ItemScrollView/UIGrid");

            UIEventListener.Get(btnClose).onClick = OnClickClose;

            for (int i = 0; i < 4; i++)
            {
                UIEventListener.Get(btnSelect[i]).onClick = OnClickSelect;
            }

            UIEventListener.Get(btnRule).onClick = OnClickRule;
            // A claim is sent only when a rank is known and the reward status is 0. Otherwise a
            // tips message shows for 1.5 seconds.
            UIEventListener.Get(btnGetReward).onClick = (obj) =>
            {
                if (myLastRank != 0 && curRewardStatus == 0)
                {
                    Message.CG_GET_BILLBOARD_REWARD(currentSelectIndex + 1);
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("get_rank_reward_tips"), 1.5f);
                }
            };

            RulePanel = GameUtility.FindDeepChild(gameObject, "RulePanel").gameObject;
            btnRuleClose = GameUtility.FindDeepChild(gameObject, "RulePanel/BtnClose").gameObject;
            imgRuleTitle = GameUtility.FindDeepChild<UISprite>(gameObject, "RulePanel/TitleBG/TitleName");
            lblRuleMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "RulePanel/lblMsg");
            rewardScroll = GameUtility.FindDeepChild<UIScrollView>(gameObject, "RulePanel/RewardContent/RewardScrollView");
            ruleGrid = GameUtility.FindDeepChild(gameObject, "RulePanel/RewardContent/RewardScrollView/Grid");

            UIEventListener.Get(btnRuleClose).onClick = OnClickRuleClose;

            // The grid's cell height lets Update turn a scroll offset in pixels into a row index.
            itemHeight = itemsGrid.GetComponent<UIGrid>().cellHeight;
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.windowType = UIWindowType.Normal;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Each time the window opens it returns to the first tab and asks for type 1. The list
            // fills only when UpdateView receives that type.
            currentSelectIndex = 0;
            curRewardStatus = 0;
            UpdateRedHots();
            Message.CG_BILLBOARD_LIST(currentSelectIndex + 1);
        }

        public override void HideWindow(Action onComplete)
        {
            base.HideWindow(onComplete);
        }

        public void OnClickClose(GameObject go)
        {
            UIManager.GetInstance().ReturnWindow();
        }

        public void OnClickSelect(GameObject go)
        {
            for (int i = 0; i < 4; i++)
            {
                if (btnSelect[i] == go)
                {
                    // Clicking the tab that is already active does nothing. Switching clears the
                    // reward state, so the claim button refuses until a status for the new tab
                    // arrives.
                    if (currentSelectIndex != i)
                    {
                        currentSelectIndex = i;
                        curRewardStatus = 0;
                        myLastRank = 0;
                        Message.CG_BILLBOARD_LIST(currentSelectIndex + 1);
                    }
                    break;
                }
            }
        }

        public void UpdateView(int type, List<PRankItem> membs, int myRank)
        {
            // A reply for another type is dropped, for example a late type 1 list that arrives
            // after the user switched to tab 2.
            if (currentSelectIndex + 1 == type)
            {
                ChangeSelectBtn();

                // A rank of 0 means the player is not on the list.
                if (myRank == 0)
                    myRanking.text = OTManager.Get("my_rank", OTManager.Get("not_on_the_list"));
                else
                    myRanking.text = OTManager.Get("my_rank", myRank.ToString());

                StartCoroutine(_FillRankItem(membs));
            }
        }

        /// <summary>
        /// Resizes the grid so it has exactly one child per member, fills each row, and rebuilds
        /// rankItemList in child order for Update. The filling loop indexes membs by child
        /// position, so the counts must match.
        /// </summary>
        private IEnumerator _FillRankItem(List<PRankItem> membs)
        {
            int cnt = 0;
            GameObject item;
            UIRankItem itemScript;

            if (membs.Count < itemsGrid.childCount)
            {
                // This removes surplus children from the end. For 10 children and 6 members,
                // indexes 9 down to 6 are destroyed. Destroy takes effect at the end of the frame,
                // so the coroutine waits before it reads childCount again.
                cnt = itemsGrid.childCount - 1;
                while (cnt > (membs.Count - 1))
                {
                    Destroy(itemsGrid.GetChild(cnt).gameObject);
                    cnt--;
                }
                yield return new WaitForEndOfFrame();
            }
            else
            {
                // If there are too few children, copies of itemTemplate are added until the child
                // count reaches the member count.
                cnt = itemsGrid.childCount;
                while(cnt < membs.Count)
                {
                    NGUITools.AddChild(itemsGrid.gameObject, itemTemplate);
                    cnt++;
                }
            }
            itemsGrid.GetComponent<UIGrid>().Reposition();
            scrollView.ResetPosition();

            // The list is rebuilt so that index i is grid row i, which is the index Update
            // computes from the scroll offset.
            rankItemList.Clear();

            for (int i = 0; i < itemsGrid.childCount; i++)
            {
                item = itemsGrid.GetChild(i).gameObject;
                item.SetActive(true);
                itemScript = item.GetComponent<UIRankItem>();
                itemScript.InitItem(membs[i].rank, membs[i].name, membs[i].icon, membs[i].iconUrl, membs[i].score);

                rankItemList.Add(itemScript);
            }

            itemsGrid.GetComponent<UIGrid>().Reposition();
            scrollView.ResetPosition();
            yield return 0;
        }

        /// <summary>
        /// The active tab gets the highlighted background and the "_o" name sprite; each other tab
        /// gets the normal background and the "_x" sprite.
        /// </summary>
        private void ChangeSelectBtn()
        {
            for (int i = 0; i < 4; i++)
            {
                if (currentSelectIndex == i)
                {
                    btnSelect[i].GetComponent<UISprite>().spriteName = "common_tab_h";

                    if (i == 0)
                        imgBtnName[i].spriteName = "word_jjc_o";
                    else if (i == 1)
                        imgBtnName[i].spriteName = "word_wxxlc_o";
                    else if (i == 2)
                        imgBtnName[i].spriteName = "word_bsxlc_o";
                    else
                        imgBtnName[i].spriteName = "word_smxlc_o";
                }
                else
                {
                    btnSelect[i].GetComponent<UISprite>().spriteName = "common_tab_n";

                    if (i == 0)
                        imgBtnName[i].spriteName = "word_jjc_x";
                    else if (i == 1)
                        imgBtnName[i].spriteName = "word_wxxlc_x";
                    else if (i == 2)
                        imgBtnName[i].spriteName = "word_bsxlc_x";
                    else
                        imgBtnName[i].spriteName = "word_smxlc_x";
                }
            }
        }

        public void OnClickRuleClose(GameObject go)
        {
            RulePanel.SetActive(false);
            // Closing removes the generated reward rows; opening the panel again builds them fresh
            // from config.
            for (int i = 0; i < ruleGrid.childCount; i++)
            {
                Destroy(ruleGrid.GetChild(i).gameObject);
            }
            ruleGrid.GetComponent<UIGrid>().Reposition();
        }

        public void OnClickRule(GameObject go)
        {
            RulePanel.SetActive(true);
            InitRuleView();
        }

        private IEnumerator _FillRankRewardItem()
        {
            GameObject item;
            RankRewardItem itemScript;

            // Rows left over from earlier are cleared first, so the panel shows only the current
            // tab's tiers.
            for (int i = 0; i < ruleGrid.childCount; i++)
            {
                Destroy(ruleGrid.GetChild(i).gameObject);
            }
            ruleGrid.GetComponent<UIGrid>().Reposition();

            List<ConfigData.BillboardItem> itemDatas;

            // Tab 0 reads bPKScoreConfigs, tab 1 bEndlessScoreConfigs and tab 2 bGemScoreConfigs;
            // any other index reads bSecretScoreConfigs.
            if (currentSelectIndex == 0)
                itemDatas = ConfigData.instance.bPKScoreConfigs;
            else if (currentSelectIndex == 1)
                itemDatas = ConfigData.instance.bEndlessScoreConfigs;
            else if (currentSelectIndex == 2)
                itemDatas = ConfigData.instance.bGemScoreConfigs;
            else
                itemDatas = ConfigData.instance.bSecretScoreConfigs;

            for (int i = 0; i < itemDatas.Count; i++)
            {
                item = NGUITools.AddChild(ruleGrid.gameObject, rewardItemTemplate);
                item.SetActive(true);
                itemScript = item.GetComponent<RankRewardItem>();
                itemScript.InitItem(itemDatas[i]);
            }

            ruleGrid.GetComponent<UIGrid>().Reposition();
            rewardScroll.ResetPosition();
            yield return 0;
        }

        private void InitRuleView()
        {
            // Tab 0 has its own text key. Tabs 1 to 3 share one key and differ only in the
            // training name passed to it.
            if(currentSelectIndex == 0)
            {
                imgRuleTitle.spriteName = "word_jjcgz";
                lblRuleMsg.text = OTManager.Get("arena_reward_tips");
            }   
            else if(currentSelectIndex == 1)
            {
                imgRuleTitle.spriteName = "word_wxxlcgz";
                lblRuleMsg.text = OTManager.Get("rank_reward_tips", OTManager.Get("infinite_training"), "100");
            }
            else if (currentSelectIndex == 2)
            {
                imgRuleTitle.spriteName = "word_bsxlcgz";
                lblRuleMsg.text = OTManager.Get("rank_reward_tips", OTManager.Get("gem_training"), "100");
            }
            else if (currentSelectIndex == 3)
            {
                imgRuleTitle.spriteName = "word_smxlcgz";
                lblRuleMsg.text = OTManager.Get("rank_reward_tips", OTManager.Get("mysterious_training"), "100");
            }

            StartCoroutine(_FillRankRewardItem());
        }


        /// <summary>
        /// The claim button's look changes only while the stored status is 0. A new status of 0
        /// with a positive rank starts the blink once, and any nonzero status stops it and shows
        /// the static icon. For example, a reply with rank 5 and status 0 starts blinking, and a
        /// later reply with status 1 stops it. The values are always stored afterwards. Once a
        /// nonzero status is stored, later replies leave the icon alone until ShowWindow or a tab
        /// switch resets the status to 0.
        /// </summary>
        public void UpdateRewardStatus(int type, int myRank, int rewardStatus)
        {
            if(currentSelectIndex + 1 == type)
            {
                if (curRewardStatus == 0)
                {
                    if (rewardStatus == 0)
                    {
                        if (myRank > 0 && isRewardIcon == false)
                        {
                            // The coroutine is started by name so that the StopCoroutine call with
                            // the same name can stop it.
                            StartCoroutine("_GetRewardIconBlink");
                            isRewardIcon = true;
                        }
                    }
                    else
                    {
                        StopCoroutine("_GetRewardIconBlink");
                        UISprite icon = btnGetReward.GetComponent<UISprite>();
                        icon.spriteName = "icon_bonus";
                        isRewardIcon = false;
                    }
                }
                curRewardStatus = rewardStatus;
                myLastRank = myRank;
            }
        }

        /// <summary>
        /// Swaps between two sprites every 0.75 seconds and never ends by itself; only
        /// StopCoroutine ends it.
        /// </summary>
        private IEnumerator _GetRewardIconBlink()
        {
            int index = 0;
            UISprite icon = btnGetReward.GetComponent<UISprite>();

            while (true)
            {
                if(index == 0)
                {
                    icon.spriteName = "icon_bonus_1";
                    index = 1;
                }
                else if(index == 1)
                {
                    icon.spriteName = "icon_bonus_2";
                    index = 0;
                }

                yield return new WaitForSeconds(0.75f);
            }
        }

        public void UpdateRedHots()
        {
            for (int i = 0; i < redHots.Length; i++)
            {
                // Each tab's red dot reflects GameData for billboard type i+1.
                redHots[i].SetActive(GameData.IsHasRankRewardByType(i + 1));
            }
        }

        private void Update()
        {
            // The offset is made positive so that dividing by itemHeight gives the first visible
            // row. For an offset of -250 and a height of 100, rows 2 to 8 are checked, capped at
            // the list length.
            float clipOffset = scrollView.GetComponent<UIPanel>().clipOffset.y;

            if (clipOffset < 0)
            {
                clipOffset = -clipOffset;
            }

            int beginIndex = (int)(clipOffset / itemHeight);
            int endIndex = beginIndex + showItemCount;
            if (endIndex > rankItemList.Count)
                endIndex = rankItemList.Count;

            for (int i = beginIndex; i < endIndex; i++)
            {
                // This is called every frame, but each row starts its download at most once after
                // InitItem.
                rankItemList[i].LoadHeadImg();
            }
        }

    }//class end.
}
