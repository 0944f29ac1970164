/*
 * Shows one incoming friend request and sends the player's accept or reject answer for it.
 * InitItem stores the requester's name and fills the label. The two button handlers wired in Awake
 * read that name later, so InitItem must run before either button is pressed. Each answer also
 * removes the name from GameData.beAddedList, then refreshes the main menu's friend icon and the
 * request window if they are open.
 */
using System;
using System.Linq;
using UnityEngine;
using Protocol;

namespace BriroFen
{
    public class FriendRequestItem : MonoBehaviour
    {
        GameObject btnRefuse;
        GameObject btnAccept;
        UILabel lblMsg;

        /// <summary>
        /// Requester name set by InitItem and sent back with the reply. Inside this class it hides
        /// the name property inherited from Unity's Object.
        /// </summary>
        string name;

        void Awake()
        {
            btnRefuse = GameUtility.FindDeepChild(gameObject,"BtnRefuse").gameObject;
            btnAccept = GameUtility.FindDeepChild(gameObject,"BtnAccept").gameObject;
            lblMsg = GameUtility.FindDeepChild<UILabel>(gameObject,"lblMsg");

            // A reject is sent with no friend-count check. Only the first matching entry is
            // removed from beAddedList and the loop stops there, so the main menu icon is
            // refreshed only when a name was actually removed.
            UIEventListener.Get(btnRefuse).onClick = (GameObject go) =>
            {
                Message.CG_FRIEND_ADD_REPLY((int)AddFriendReply.AddFriendReply_Reject, name);
                for (int i = 0; i < GameData.beAddedList.Count;i++)
                {
                    if (name == GameData.beAddedList[i])
                    {
                        GameData.beAddedList.RemoveAt(i);
                        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu) != null
                            && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu).isActiveAndEnabled)
                        {
                            UIManager.GetInstance().GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).ShowFriendIcon();
                        }
                        break;
                    }
                }
                // The refresh comes after the removal so the request window rebuilds from the
                // shortened beAddedList.
                if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendRequest) != null
                    && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendRequest).isActiveAndEnabled)
                {
                    UIManager.GetInstance().GetGameWindowScript<UIFriendRequest>(WindowID.WindowID_FriendRequest).UpdateView();
                }
            };
            UIEventListener.Get(btnAccept).onClick = (GameObject go) =>
            {
                // Accepting is allowed only while the player has fewer than 30 friends. At 30 or
                // more nothing is sent, the request stays in beAddedList, and a short message is
                // shown for 1.5 seconds.
                if (GameData.friends.Count < 30)
                {
                    Message.CG_FRIEND_ADD_REPLY((int)AddFriendReply.AddFriendReply_Accept, name);
                    for (int i = 0; i < GameData.beAddedList.Count; i++)
                    {
                        if (name == GameData.beAddedList[i])
                        {
                            GameData.beAddedList.RemoveAt(i);
                            if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu) != null
                            && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu).isActiveAndEnabled)
                            {
                                UIManager.GetInstance().GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).ShowFriendIcon();
                            }
                            break;
                        }
                    }
                    if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendRequest) != null
                        && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_FriendRequest).isActiveAndEnabled)
                    {
                        UIManager.GetInstance().GetGameWindowScript<UIFriendRequest>(WindowID.WindowID_FriendRequest).UpdateView();
                    }
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.instance.GetOT("friend_list_full"), 1.5f);
                }
                
            };
           
        }

        public void InitItem(string _name)
        {
            name = _name;
            lblMsg.text = OTManager.instance.GetOT("add_friend_invited", name);
        }
    }
}
