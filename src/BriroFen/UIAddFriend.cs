/*
 * Runs the add-friend window. It asks the server for suggested players when shown, lets the player
 * search by name, and lists results as AddFriendItem rows built from itemTemplate. Results come
 * back through UpdateView, which stores the list and rebuilds the grid in a coroutine. The add-all
 * button and UpdateAddFriendItem then mark rows as requested by swapping the add button for the
 * added marker. Rows are destroyed again when the window hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

namespace BriroFen
{
    public class AddFriendItem : MonoBehaviour
    {
        const string FemaleHeadImg = "image_txk_female";
        const string MaleHeadImg = "image_txk_male";
        UISprite imgHead;
        UISpecialTexture headTexture;
        UILabel playerName;
        UILabel score;
        GameObject btnAdd;
        GameObject Added;

        /// <summary>
        /// Public so UIAddFriend.UpdateAddFriendItem can match rows by player name.
        /// </summary>
        public PFriendItem itemData;


        void Awake()
        {
            imgHead = GameUtility.FindDeepChild<UISprite>(gameObject, "Head");
            headTexture = GameUtility.FindDeepChild<UISpecialTexture>(gameObject, "HeadTexture");
            playerName = GameUtility.FindDeepChild<UILabel>(gameObject, "Name");
            score = GameUtility.FindDeepChild<UILabel>(gameObject, "ScoreBg/Score");

            btnAdd = GameUtility.FindDeepChild(gameObject, "BtnAdd").gameObject;
            Added = GameUtility.FindDeepChild(gameObject, "Added").gameObject;

            UIEventListener.Get(btnAdd).onClick = OnClickAdd;
        }


        /// <summary>
        /// Unlike the friend list rows, this row starts its head texture download here at once.
        /// </summary>
        public void InitItem(PFriendItem data)
        {
            itemData = data;
            if (itemData.icon == (int)HeadFlag.HeadFlag_NaN)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = MaleHeadImg;
            }
            else if (itemData.icon == (int)HeadFlag.HeadFlag_Nv)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = FemaleHeadImg;
            }
            else
            {
                headTexture.gameObject.SetActive(true);
                imgHead.gameObject.SetActive(false);
                AsyncImageDownload.Instance.SetAsyncImage(itemData.iconUrl, headTexture);
            }
            playerName.text = itemData.name;

            int maxScore = 0;
            for (int i = 0; i < itemData.carIds.Count; i++)
            {
                int scoreTemp = GameData.GetCardScoreByID(itemData.carIds[i]);
                if (scoreTemp > maxScore)
                {
                    maxScore = scoreTemp;
                }
            }
            score.text = maxScore.ToString();
        }

        public void UpdateHeadImg()
        {
            
        }

        /// <summary>
        /// Sends only the request. The button is switched to the added state separately, through
        /// ChangeBtnToAdded.
        /// </summary>
        public void OnClickAdd(GameObject go)
        {
            Message.CG_FRIEND_ADD(itemData.name);
        }

        public void ChangeBtnToAdded()
        {
            btnAdd.gameObject.SetActive(false);
            Added.SetActive(true);
        }
    }

    public class UIAddFriend : UIBaseWindow
    {
        UILabel searchInput;
        GameObject btnSearch;
        GameObject btnClose;
        GameObject btnAddAll;
        UIScrollView itemScrollView;
        Transform itemGrid;
        UILabel tips;
        public GameObject itemTemplate;

        /// <summary>
        /// Kind of result set passed to UpdateView. Only the value 3 is tested, to show the
        /// not-found tip for an empty result.
        /// </summary>
        int showType;
        /// <summary>
        /// Players currently listed; the add-all button sends every name in it.
        /// </summary>
        List<PFriendItem> friends = new List<PFriendItem>();

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_AddFriend;
            InitWindowData();
            base.InitWindowOnAwake();

            searchInput = GameUtility.FindDeepChild<UILabel>(gameObject, "SearchBg/LblName");
            btnSearch = GameUtility.FindDeepChild(gameObject, "BtnSearch").gameObject;
            btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
            btnAddAll = GameUtility.FindDeepChild(gameObject, "BtnAddAll").gameObject;
            itemScrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ItemScrollView");
            itemGrid = GameUtility.FindDeepChild<Transform>(gameObject, "ItemScrollView/UIGrid");
            tips = GameUtility.FindDeepChild<UILabel>(gameObject, "ItemScrollView/Tips");
            tips.gameObject.SetActive(false);

            UIEventListener.Get(btnClose).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ReturnWindow();
            };
            UIEventListener.Get(btnAddAll).onClick = (GameObject go) =>
            {
                // The limit of 30 is checked against the current friend count only, not against
                // how many names are about to be sent.
                if (GameData.friends.Count >= 30)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_2"), 1.5f);
                    return;
                }
                if (friends.Count > 0)
                {
                    List<string> names = new List<string>();
                    for (int i = 0; i < friends.Count; i++)
                    {
                        names.Add(friends[i].name);
                    }
                    Message.CG_FRIEND_ADD_ALL(names);
                    string msg = OTManager.Get("add_friend_tips_9");
                    UIManager.GetInstance().ShowMessageBox(msg, 1.5f);
                    // Every row in the grid is marked as added right after sending, without
                    // waiting for a reply.
                    for (int i = 0; i < itemGrid.childCount; i++)
                    {
                        itemGrid.GetChild(i).GetComponent<AddFriendItem>().ChangeBtnToAdded();
                    }
                }
            };
            UIEventListener.Get(btnSearch).onClick = OnClickSearch;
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
            searchInput.text = OTManager.Get("add_friend_tips_10");
            Message.CG_FRIEND_SEARCH();
        }

        public override void HideWindow(Action onComplete)
        {
            base.HideWindow(onComplete);
            // Rows are cleared on hide so the next ShowWindow starts from an empty grid until
            // results arrive.
            for (int i = 0; i < itemGrid.childCount; i++)
            {
                GameObject.Destroy(itemGrid.GetChild(i).gameObject);
            }
            itemGrid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Keeps the caller's list object itself, not a copy, and the coroutine rebuilds the rows
        /// from it.
        /// </summary>
        public void UpdateView(List<PFriendItem> _friends, int _showType)
        {
            friends = _friends;
            showType = _showType;
            StartCoroutine(FillAddFriendItem());
        }

        IEnumerator FillAddFriendItem()
        {
            for (int i = 0; i < itemGrid.childCount; i++)
            {
                GameObject.Destroy(itemGrid.GetChild(i).gameObject);
            }
            // Object.Destroy only takes effect after the current frame's update. Waiting until the
            // end of the frame lets the following Reposition see an empty grid.
            yield return new WaitForEndOfFrame();
            itemGrid.GetComponent<UIGrid>().Reposition();
            // An empty result with any showType other than 3 adds no rows and leaves the tip as it
            // was.
            if (friends == null || friends.Count == 0)
            {
                if (showType == 3)
                {
                    tips.gameObject.SetActive(true);
                    tips.text = OTManager.Get("player_not_found");
                }
            }
            else
            {
                tips.gameObject.SetActive(false);
                for (int i = 0; i < friends.Count; i++)
                {
                    // NGUITools.AddChild clones the template under the grid, and the clone is then
                    // activated explicitly.
                    GameObject item = NGUITools.AddChild(itemGrid.gameObject, itemTemplate);
                    item.SetActive(true);
                    AddFriendItem itemScript = item.GetComponent<AddFriendItem>();
                    itemScript.InitItem(friends[i]);
                }
            }
            itemGrid.GetComponent<UIGrid>().Reposition();
            // ResetPosition after the reposition scrolls the list back to its start.
            itemScrollView.ResetPosition();
        }

        public void OnClickSearch(GameObject go)
        {
            // An empty label sends nothing. Searching for the player's own name shows a message
            // instead of sending a request.
            if (searchInput.text == string.Empty)
            {
                return;
            }
            if (searchInput.text == GameData.name)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_11"), 1.5f);
                return;
            }
            Message.CG_FRIEND_FIND(searchInput.text);
        }

        public void UpdateAddFriendItem(string name)
        {
            for (int i = 0; i < itemGrid.childCount; i++)
            {
                // Only the first row whose name matches is changed; a name with no row changes
                // nothing.
                if (name == itemGrid.GetChild(i).GetComponent<AddFriendItem>().itemData.name)
                {
                    itemGrid.GetChild(i).GetComponent<AddFriendItem>().ChangeBtnToAdded();
                    break;
                }
            }
        }
    }
}
