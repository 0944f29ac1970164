using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// One static TCP socket serves the whole game. instance only guards creation; Closed, SendMsg and
/// socketState act on the static socket directly.
/// </summary>
public class SocketManager
{
    private static SocketManager instance;
    private static Socket clientSocket = null;
    private const int MAX_READ = 8192;

    public static int socketState = GameDefine.SocketStateOK;

    public static void CreateInstance()
    {
        if (instance == null)
        {
            Debug.Log("new socket manager");
            instance = new SocketManager();
        }
    }

    public static void ClearInstance()
    {
        if (instance != null)
            Closed();
        instance = null;
    }



    private byte[] byteBuffer = new byte[MAX_READ];
    //接收数据缓冲  
    private byte[] msgBuffer = new byte[MAX_READ];   
    // Bytes of a message not yet whole, kept at the front of byteBuffer for the next read.
    private int keptLen = 0;
    

    public SocketManager()
    {

        // Only mobile builds switch server by language. Other platforms, and languages other than
        // ZH_CN and EN_US, keep the configured server_ip.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
                ConfigData.server_ip = ConfigData.bj_server_ip;
            else if(ConfigData.LANGUAGE==Language.EN_US)
                ConfigData.server_ip = ConfigData.hk_server_ip;
        }

        try
        {
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress ip = IPAddress.Parse(ConfigData.server_ip);
            IPEndPoint ipEndpoint = new IPEndPoint(ip, ConfigData.server_port);//获取ip和端口  

            IAsyncResult result = clientSocket.BeginConnect(ipEndpoint, new AsyncCallback(connectCallback), clientSocket);//开始连接了，但现在还连接中  
            // Blocks the calling thread for up to 3000 ms. On timeout the socket is closed and no
            // receive is started.
            bool success = result.AsyncWaitHandle.WaitOne(3000, true);
            if (!success)//是真的连接失败  
            {
                Debug.Log("server: connect Time Out");
                Closed();
                socketState = GameDefine.SocketStateTimeOut;
            }
            else
            {
                clientSocket.BeginReceive(byteBuffer, 0, MAX_READ, SocketFlags.None, new AsyncCallback(receiveCallback), clientSocket);
            }

            

        }
        catch (Exception e)
        {
            Closed();
            socketState = GameDefine.SocketStateError;
            Debug.Log(e.ToString());
        }

    }

    //连接回调  
    private void connectCallback(IAsyncResult asyncConnect)
    {
        // Only a connection that was made sets the state to OK; a refused, timed-out or closed one
        // keeps the state its failure set.
        try
        {
            ((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
            socketState = GameDefine.SocketStateOK;
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    //接收回调  
    private void receiveCallback(IAsyncResult asyncReceive)
    {
        // The callback runs on another thread, and a new login may have replaced the socket; it
        // only reads and closes its own socket, so it cannot close the new one.
        Socket socket = (Socket)asyncReceive.AsyncState;
        if (socket != clientSocket)
            return;
        try
        {  
            int packetLen = socket.EndReceive(asyncReceive);//已经接收到多少数据包了  
            // EndReceive returns 0 when the server closes the connection.
            if (packetLen <= 0)
            {
                Debug.Log("client socket fail: packetLen <= 0");
                Closed(socket);
                socketState = GameDefine.SocketStatePacketWrong;
                return;
            }
            packetLen += keptLen;


            //粘包
            int offSet = 0;
            // Each message starts with an 8-byte header: an Int16 total length that includes the
            // header, an Int16 type and a UInt32 mark. A length of 20 leaves 12 data bytes.
            while (packetLen >= 8)
            {
                Array.Clear(msgBuffer, 0, msgBuffer.Length);

                // The remaining bytes are copied to the front of msgBuffer, so ReadMsg always
                // starts reading a message at position 0.
                Array.Copy(byteBuffer, offSet, msgBuffer, 0, packetLen);
                ReadMsg.startRead(msgBuffer);
                //长度 MessageType 标记号 数据
                Int16 msgLen = ReadMsg.readShort();
                // A length below 8 cannot hold the header, and a length of 0 would never advance
                // offSet, so the connection is dropped instead.
                if (msgLen < 8)
                {
                    Debug.Log("client socket fail: msgLen < 8");
                    Closed(socket);
                    socketState = GameDefine.SocketStatePacketWrong;
                    return;
                }
                // A message not yet whole waits for the next read.
                if (packetLen < msgLen)
                {
                    break;
                }
                if (msgLen <= msgBuffer.Length)
                {
                    //数据正确，则分发消息
                    Int16 msgType = ReadMsg.readShort();
                    UInt32 markNr = ReadMsg.readUint();
                    byte[] msgData = ReadMsg.readBytes(msgLen - 8); //剩余实际数据
                    // Runs on the socket's callback thread, not on Unity's main thread.
                    MessageManager.doMessage(msgType, msgData);
                }
                offSet += msgLen;
                packetLen -= msgLen;
            }
               
            // The rest moves to the front and the next read lands after it.
            Array.Copy(byteBuffer, offSet, byteBuffer, 0, packetLen);
            keptLen = packetLen;
            Array.Clear(byteBuffer, keptLen, byteBuffer.Length - keptLen);  
            // Receiving continues only by re-arming here; any exit above stops further reads.
            socket.BeginReceive(byteBuffer, keptLen, MAX_READ - keptLen, SocketFlags.None, new AsyncCallback(receiveCallback), socket);
        }  
        catch (Exception e)
        {
            Debug.Log("Failed to clientSocket error." + e);  
            Closed(socket);  
            socketState = GameDefine.SocketStateError;
        }
    }
  
   
    //关闭  
    public static void Closed()
    {  
        Closed(clientSocket);
    }

    // Closes the socket only while it is still the current one. It is forgotten before the
    // shutdown, so the receive that the shutdown ends sees that it is no longer current.
    private static void Closed(Socket socket)
    {  
        if (socket != null && System.Threading.Interlocked.CompareExchange(ref clientSocket, null, socket) == socket)
        {
            try
            {
                Debug.Log("Closed -------------");
                // Shutdown throws on a socket that is not connected, so it is skipped in that
                // case.
                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Both);
                }  
                socket.Close();  
            }  
            catch (Exception e)
            {
                Debug.Log("Closed Error : " + e.ToString());
            }
        }
    }


    public static void SendMsg(byte[] data)
    {
        // Data is dropped without notice when no connected socket exists. A send that takes longer
        // than 3000 ms is only logged.
        if (clientSocket != null && clientSocket.Connected)
        {
            try
            {				
                IAsyncResult asyncSend = clientSocket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(sendCallback), null);
                bool success = asyncSend.AsyncWaitHandle.WaitOne(3000, true);
                if (!success)//是真的连接失败  
                {
                    Debug.Log("Failed to SendMessage to server.");
                }
            }
            catch
            {
                Debug.Log("send message error");
            }
        }
    }

    private static void sendCallback(IAsyncResult asyncSend)
    {
    }
}
