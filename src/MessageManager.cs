/*
 * Frames an encoded payload behind an 8-byte big-endian header and sends it, recreating the socket
 * for register and login; incoming frames are only queued.
 */
using UnityEngine;

public class MessageManager
{
    public static void sendMessage(int messageType, byte[] data)
    {
        WriteMsg.startWrite();
        short length = 8;
        length += (short)data.Length;
        WriteMsg.writeShort(length);
        short cmd = (short)messageType;
        WriteMsg.writeShort(cmd);
        // Header value is 8 plus payload length plus command: a 10-byte payload with command 5
        // gives length 18 and id 23.
        uint messageID = (uint)(8 + data.Length + cmd);
        WriteMsg.writeUint(messageID);
        WriteMsg.writeBytes(data);
		if (messageType == MsgType.CG_ASK_REGISTER || messageType == MsgType.CG_ASK_LOGIN)
		{
			SocketManager.ClearInstance();
			SocketManager.CreateInstance();
		}
        Debug.Log("sendMessage = "+cmd);
        SocketManager.SendMsg(WriteMsg.endWrite());
    }
    
    public static void doMessage(int cmd, byte[] data)
    {
        MsgList.AddRecMsg(new MsgList.MsgStruct() { cmd = cmd, data = data});
    }
}
