/*
 * Shows the player's friend list and loads friends' head pictures only as their rows scroll into
 * view. ShowWindow requests the list from the server, and UpdateView then rebuilds one FriendItem
 * per entry of GameData.friends from itemTemplate, keeping them in friendItemList. Every frame,
 * Update works out which rows lie in the visible strip from the scroll panel's clip offset and the
 * grid cell height, and asks those rows to start their downloads. Clicking a row opens the friend
 * message window with that friend's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Protocol;

namespace BriroFen
{
    public class FriendItem : MonoBehaviour
    {
        const string FemaleHeadImg = "image_txk_female";
        const string MaleHeadImg = "image_txk_male";
        UISprite imgHead;
        UILabel playerName;
        UILabel score;
        UISpecialTexture headTexture;
       
        PFriendItem itemData;
        /// <summary>
        /// Set in InitItem when a downloaded picture is needed and cleared by the first
        /// LoadHeadImg, so Update can call it every frame without repeating downloads.
        /// </summary>
        bool isNeedLoadHead;

        void Awake()
        {
            imgHead = GameUtility.FindDeepChild<UISprite>(gameObject, "Head");
            headTexture = GameUtility.FindDeepChild<UISpecialTexture>(gameObject, "HeadTexture");
            playerName = GameUtility.FindDeepChild<UILabel>(gameObject, "Name");
            score = GameUtility.FindDeepChild<UILabel>(gameObject, "ScoreBg/Score");

            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        public void InitItem(PFriendItem data)
        {
            itemData = data;
            if (itemData.icon == (int)HeadFlag.HeadFlag_NaN)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = MaleHeadImg;
                isNeedLoadHead = false;
            }
            else if (itemData.icon == (int)HeadFlag.HeadFlag_Nv)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = FemaleHeadImg;
                isNeedLoadHead = false;
            }
            else
            {
                headTexture.gameObject.SetActive(true);
                imgHead.gameObject.SetActive(false);
                isNeedLoadHead = true;
            }
            playerName.text = itemData.name;

            int maxScore = 0;
            for(int i=0;i<itemData.carIds.Count;i++)
            {
                int scoreTemp = GameData.GetCardScoreByID(itemData.carIds[i]);
                if (scoreTemp > maxScore)
                {
                    maxScore = scoreTemp;
                }
            }
            score.text = maxScore.ToString();
        }

        public void LoadHeadImg()
        {
            if (isNeedLoadHead)
            {
                isNeedLoadHead = false;
                AsyncImageDownload.Instance.SetAsyncImage(itemData.iconUrl, headTexture);
            }
        }

        /// <summary>
        /// The message window is shown first. UpdateView is called only when that window exists and
        /// is active afterwards.
        /// </summary>
        public void OnClickItem(GameObject go)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendMsg);
            if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendMsg) != null
                && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendMsg).isActiveAndEnabled)
            {
                UIManager.GetInstance().GetGameWindowScript<UIFriendMsg>(WindowID.WindowID_FriendMsg).UpdateView(itemData);
            }
        }
    }

    public class UIFriend : UIBaseWindow
    {
        GameObject btnClose;
        GameObject btnAdd;
        UIScrollView friendScorll;
        Transform friendGrid;
        UILabel lblNoFriend;
        public GameObject itemTemplate;

        /// <summary>
        /// Grid cell height, read once in InitWindowOnAwake; Update uses it to turn a scroll offset
        /// into a row index.
        /// </summary>
        float itemHeight;
        /// <summary>
        /// Number of rows, counted from the first visible one, whose head pictures Update loads
        /// each frame.
        /// </summary>
        int showItemCount = 7;
        /// <summary>
        /// Rows in the same order as GameData.friends, so an index computed in Update selects the
        /// matching friend.
        /// </summary>
        List<FriendItem> friendItemList = new List<FriendItem>();

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Friend;
            base.InitWindowOnAwake();
            InitWindowData();

            btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
            btnAdd = GameUtility.FindDeepChild(gameObject, "BtnAdd").gameObject;
            friendScorll = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ItemScrollView");
            friendGrid = GameUtility.FindDeepChild<Transform>(gameObject, "ItemScrollView/UIGrid");
            lblNoFriend = GameUtility.FindDeepChild<UILabel>(gameObject, "lblNoFriend");

            UIEventListener.Get(btnClose).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ReturnWindow();
            };
            UIEventListener.Get(btnAdd).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_AddFriend);
            };
            itemHeight = friendGrid.GetComponent<UIGrid>().cellHeight;
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.HideOther;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            Message.CG_FRIEND_LIST();
        }

        /// <summary>
        /// Both hide paths remove the rows, so the next ShowWindow starts with an empty grid until
        /// the list arrives.
        /// </summary>
        public override void HideWindowDirectly()
        {
            base.HideWindowDirectly();
            for (int i = 0; i < friendGrid.childCount; i++)
            {
                GameObject.Destroy(friendGrid.GetChild(i).gameObject);
            }
            friendGrid.GetComponent<UIGrid>().Reposition();
        }

        public override void HideWindow(Action onComplete)
        {
            for (int i = 0; i < friendGrid.childCount; i++)
            {
                GameObject.Destroy(friendGrid.GetChild(i).gameObject);
            }
            friendGrid.GetComponent<UIGrid>().Reposition();
            base.HideWindow(onComplete);
        }

        public void UpdateView()
        {
            StartCoroutine(FillRankItem());
        }

        IEnumerator FillRankItem()
        {
            for (int i = 0; i < friendGrid.childCount; i++)
            {
                GameObject.Destroy(friendGrid.GetChild(i).gameObject);
            }
            // Waits until the deferred Destroy calls have taken effect, so the Reposition below
            // sees an empty grid.
            yield return new WaitForEndOfFrame();
            friendGrid.GetComponent<UIGrid>().Reposition();
            friendItemList.Clear();
            for (int i = 0; i < GameData.friends.Count; i++)
            {
                GameObject item = NGUITools.AddChild(friendGrid.gameObject, itemTemplate);
                item.SetActive(true);
                FriendItem itemScript = item.GetComponent<FriendItem>();
                itemScript.InitItem(GameData.friends[i]);
                friendItemList.Add(itemScript);
            }
            friendGrid.GetComponent<UIGrid>().Reposition();
            friendScorll.ResetPosition();
            // The no-friend label shows exactly when GameData.friends is empty.
            if (GameData.friends.Count == 0)
            {
                lblNoFriend.gameObject.SetActive(true);
            }
            else
            {
                lblNoFriend.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // The sign is dropped so the distance scrolled is always positive before it is divided
            // by the cell height.
            float offsetY = friendScorll.GetComponent<UIPanel>().clipOffset.y;
            if (offsetY < 0f)
            {
                offsetY = -offsetY;
            }
            // Example: a cell height of 100 and an offset of 250 give startIndex 2 and endIndex 9,
            // which is then clamped to the row count. If startIndex is at or past the row count,
            // the loop does not run.
            int startIndex = (int)(offsetY / itemHeight);
            int endIndex = startIndex + showItemCount;
            if (endIndex > friendItemList.Count)
            {
                endIndex = friendItemList.Count;
            }
            for (int i = startIndex; i < endIndex; i++)
            {
                friendItemList[i].LoadHeadImg();
            }
        }
    }
}
