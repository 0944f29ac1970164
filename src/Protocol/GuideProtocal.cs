/*
 * Guide-step messages: the client struct encodes its step as one int through WriteMsg, and the
 * server struct decodes one int into step through ReadMsg; GuideEvent sets Agreement to "Guide".
 */
namespace Protocol
{
    //新手引导
    public class GuideProtocal
    {

        public string Agreement; 
        //客户端协议 设置引导步骤
        public struct CG_SET_GUIDSTEP
        {	
            public int step;
            public byte[] encode(){
                WriteMsg.startWrite ();
                WriteMsg.writeInt (step);
                return WriteMsg.endWrite ();
            }
        }
        //服务器 协议 设置引导步骤
        public struct GC_SET_GUIDSTEP
        {	
            public int step;
            public void decode(byte[] data){
                ReadMsg.startRead(data);   
                step=ReadMsg.readInt();
            }
        }
    }
}
