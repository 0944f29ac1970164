// Plain stand-in for the phone's QQ sign-in bridge. On a phone the native side signs in and
// calls back InternalMsgManager.GetQQLoginBack; here nothing signs in.
public static class PlatformTools
{
    public static void StartQQLogin()
    {
    }
}
