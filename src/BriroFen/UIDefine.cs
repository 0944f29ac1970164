using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// Window ids. A window's object under UIManager is named as its script's class: "UI" plus
    /// the id without "WindowID_" and underscores, in any case (UIMainMenu, UISetNickname).
    /// </summary>
    public enum WindowID
    {
        WindowID_None = 0,
        WindowID_Login,
        WindowID_Login_Btn,
        WindowID_Manul_Input,
        WindowID_Sign_Up,
        WindowID_Login_MessageBox,
        WindowID_MainMenu,
        WindowID_TopBar,
        WindowID_SETNickname,
        WindowID_Setup,
        WindowID_Activate,
        WindowID_Shop,
        WindowID_CarModify,
        WindowID_SkillUpgrade,
        WindowID_SkillInlay,
        WindowID_Achievement,
        WindowID_Risk,
        WindowID_Mission_Confirm,
        WindowID_LevelDetail,
        WindowID_FriendRisk,
        WindowID_Friend,
        WindowID_FriendMsg,
        WindowID_AddFriend,
        WindowID_FriendRequest,
        WindowID_Rank,
        WindowID_Rank_Detail,
        WindowID_Rank_OwnDetail,
        WindowID_Activity,
        WindowID_PK,
        WindowID_CarPlace,
        WindowID_Task,
        WindowID_MatchPause,
        WindowID_MatchResult,
        WindowID_Matching_Normal,
        WindowID_Matching_Zhanche,
        WindowID_Matching_Zhanche_Boss,
        WindowID_Matching_Wuxian,
        WindowID_Matching_Houzidao,
        WindowID_Matching_Kapai,
        WindowID_Matching_PK,
    }

    public enum UIWindowType
    {
        Normal,
        PopUp,
    }

    /// <summary>
    /// DoNothing shows the window over the others. HideOther hides the shown windows, and
    /// ReturnWindow shows them again. NeedBack keeps the others, and ReturnWindow hides it.
    /// </summary>
    public enum UIWindowShowMode
    {
        DoNothing,
        HideOther,
        NeedBack,
    }

    public enum UIWindowColliderMode
    {
        Normal,
        WithBg,
    }

    public interface IWindowAnimation
    {
    }

    public static class UIResourceDefine
    {
        public const string UIPrefabPath = "UIPrefab/";
    }

    /// <summary>
    /// One reward tip; a coin or diamond reward shows as the item of the same id.
    /// </summary>
    public class UIRewardData
    {
        public enum RewardType
        {
            Coin = 1,
            Diamond = 2,
        }

        public int itemId;
        public int count;
    }
}
