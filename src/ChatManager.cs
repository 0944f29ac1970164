/// <summary>
/// Chat lines, and the GM commands typed in GMWindow, go to the server as CG_CHAT.
/// </summary>
public static class ChatManager
{
    public static void SendChatMsg(string msg)
    {
        Message.CG_CHAT(msg);
    }
}
