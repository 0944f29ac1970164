public enum Language
{
    ZH_CN,
    EN_US,
}

public static class LanguageConfig
{
    public static Language LANGUAGE = Language.ZH_CN;
}

public enum MultiAlignment
{
    left,
    center,
    right,
}

/// <summary>
/// PFriendItem.icon and GameData.icon: 1 the male head, 2 the female head; other values use the
/// head picture's URL.
/// </summary>
public enum HeadFlag
{
    HeadFlag_NaN = 1,
    HeadFlag_Nv = 2,
}

/// <summary>
/// The activity types of PActivityType.type.
/// </summary>
public enum Activity
{
    TYPE_SIGN = 1,
    TYPE_NEWBIE = 2,
}

/// <summary>
/// The op of CG_FRIEND_ADD_REPLY.
/// </summary>
public enum AddFriendReply
{
    AddFriendReply_Accept = 1,
    AddFriendReply_Reject = 2,
}
