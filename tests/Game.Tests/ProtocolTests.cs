/*
 * Checks the wire format in two ways. A GC_HUMAN_INFO body written field by field with WriteMsg
 * must decode to the same values. A loopback TcpListener then acts as the server, feeding framed
 * bytes to SocketManager so MsgList can be checked on split frames, a throwing handler and a
 * refused connection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void HumanInfoWrittenByWriteMsgDecodesFieldForField()
        {
            // Fields must be written in the order decode reads them. Each writeShort is the count
            // of the list after it: one copy record, no play counts, one bag item, two prop
            // skills, and one car with three skills and no bag skills.
            WriteMsg.startWrite();
            WriteMsg.writeInt(1700000000);
            WriteMsg.writeString("player1"); WriteMsg.writeString("secret"); WriteMsg.writeInt(1); WriteMsg.writeString("名字");
            WriteMsg.writeInt(50); WriteMsg.writeInt(3000); WriteMsg.writeInt(70); WriteMsg.writeInt(9);
            WriteMsg.writeShort(1); WriteMsg.writeInt(4); WriteMsg.writeInt(2);
            WriteMsg.writeShort(0);
            WriteMsg.writeShort(1); WriteMsg.writeInt(1); WriteMsg.writeInt(2001); WriteMsg.writeInt(5);
            WriteMsg.writeShort(2); WriteMsg.writeInt(11); WriteMsg.writeInt(12);
            WriteMsg.writeInt(3);
            WriteMsg.writeShort(1); WriteMsg.writeInt(3); WriteMsg.writeInt(65);
            WriteMsg.writeShort(3); WriteMsg.writeInt(101); WriteMsg.writeInt(0); WriteMsg.writeInt(-1);
            WriteMsg.writeShort(0);
            WriteMsg.writeInt(1200); WriteMsg.writeInt(2); WriteMsg.writeString("http://head"); WriteMsg.writeInt(4);
            byte[] body = WriteMsg.endWrite();

            // Pins the exact first bytes of the body, so a change in how WriteMsg encodes the
            // leading int and string fails here, not only in decode.
            Assert.Equal(new byte[] { 0x65, 0x53, 0xF1, 0x00, 0x00, 0x07 }, body[0..6]);
            CharacterProtocol.GC_HUMAN_INFO info = new CharacterProtocol.GC_HUMAN_INFO();
            info.decode(body);

            Assert.Equal(1700000000, info.serverTime);
            Assert.Equal("player1", info.account);
            Assert.Equal("secret", info.pwd);
            Assert.Equal("名字", info.name);
            Assert.Equal(new[] { 50, 3000, 70, 9 }, new[] { info.diamond, info.coin, info.exp, info.honor });
            Assert.Equal(4, info.copyRecords[0].id);
            Assert.Equal(2, info.copyRecords[0].value);
            Assert.Empty(info.copyPlayCnts);
            Assert.Equal(2001, info.bagDB[0].itemId);
            Assert.Equal(5, info.bagDB[0].cnt);
            Assert.Equal(new[] { 11, 12 }, info.propSkills);
            Assert.Equal(3, info.nowCarType);
            Assert.Equal(65, info.cars[0].carId);
            Assert.Equal(new[] { 101, 0, -1 }, info.cars[0].skills);
            Assert.Empty(info.cars[0].bagSkills);
            Assert.Equal(1200, info.pkScore);
            Assert.Equal("http://head", info.iconUrl);
            Assert.Equal(4, info.guidStep);
        }

        [Fact]
        public void AMessageSplitAcrossReadsIsHandledWholeOneWhoseHandlerThrowsIsNotHandledAgainAndARefusedConnectionStaysFailed()
        {
            TestPlayer.ResetPlayer();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which the game then connects to.
            ConfigData.server_port = ((IPEndPoint)listener.LocalEndpoint).Port;
            SocketManager.CreateInstance();
            using (TcpClient server = listener.AcceptTcpClient())
            {
                // Two GC_SET_GUIDSTEP frames: the first without its step, the second sent in two reads.
                byte[] frames = { 0, 8, 0x27, 0x30, 0, 0, 0x27, 0x38, 0, 12, 0x27, 0x30, 0, 0, 0x27, 0x3C, 0, 0, 0, 4 };
                // The first write stops two bytes short of the second frame's end.
                server.GetStream().Write(frames, 0, 18);
                // The sleeps give the connection time to receive the bytes before MsgList is read.
                Thread.Sleep(300);
                // The first frame's handler throws for lack of its step, and the incomplete second
                // frame is not handled yet.
                Assert.ThrowsAny<Exception>(() => MsgList.GetRecMsg());
                server.GetStream().Write(frames, 18, 2);
                Thread.Sleep(300);
                MsgList.GetRecMsg();
                // Once the last bytes arrive, only the second frame is handled, setting the step
                // to 4; the first frame is not run again.
                Assert.Equal(4, GameData.guideStep);
            }
            SocketManager.ClearInstance();
            listener.Stop();

            // A refused connection stays failed after its callback.
            SocketManager.CreateInstance();
            Thread.Sleep(300);
            // The listener is stopped, so this connection is refused and the state stays other
            // than OK.
            Assert.NotEqual(GameDefine.SocketStateOK, SocketManager.socketState);
            SocketManager.ClearInstance();
        }
    }
}
