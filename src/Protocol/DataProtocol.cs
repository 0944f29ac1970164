/*
 * Defines the numeric ids of client-to-server (CG) and server-to-client (GC) messages, the plain
 * data classes carried inside them, and one struct per message body. Each CG struct builds its
 * body with encode, which brackets its writes between WriteMsg.startWrite and WriteMsg.endWrite
 * and returns the bytes. Each GC struct fills its fields with decode, which calls
 * ReadMsg.startRead on the bytes and then reads fields in a fixed order. The readers and writers
 * take no buffer argument, so each encode or decode depends on state those classes keep between
 * the start call and the reads or writes that follow. The structs carry no id, so the sender must
 * pair each body with the matching MsgType value.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// Ids are grouped in ranges: account and car from 10001, chat at 10100, PK from 10120, friends
/// from 10200, tasks from 10250, billboard from 10280 and activities from 10300. Every value is
/// below 32767, so each fits the 16-bit type field that the socket receive loop reads from a
/// message header.
/// </summary>
public class MsgType
{
    public static int CG_ASK_REGISTER = 10001;
    public static int GC_ASK_REGISTER = 10002;
    public static int CG_ASK_LOGIN = 10003;
    public static int GC_ASK_LOGIN = 10004;
    public static int GC_HUMAN_INFO = 10005;
    public static int CG_CHANGE_NAME = 10006;
    public static int GC_CHANGE_NAME = 10007;
    public static int GC_NOW_CAR_INFO = 10008;
    public static int GC_BAG_INFO = 10009;
    public static int CG_ASK_ACTIVE = 10010;
    public static int GC_ASK_ACTIVE = 10011;
    public static int CG_HEART_BEAT = 10012;
    public static int GC_DISCONNECT_NOTIFY = 10013;
    public static int CG_ASK_PLAY_GAME = 10014;
    public static int GC_ASK_PLAY_GAME_REPLY = 10015;
    public static int CG_PLAY_GAME_RESULT = 10016;
    public static int GC_PLAY_GAME_RESULT = 10017;
    public static int CG_CAR_UP = 10018;
    public static int GC_CAR_UP_RESULT = 10019;
    public static int CG_CAR_SKILL_INLAY = 10020;
    public static int CG_CAR_SKILL_TAKE_OFF = 10021;
    public static int CG_CAR_SKILL_COMPOUND = 10022;
    public static int CG_SKILL_LV_UP = 10023;
    public static int GC_SKILL_LV_UP_RESULT = 10024;
    public static int CG_CAR_USE = 10025;
    public static int GC_CAR_USE_RESULT = 10026;
    public static int CG_CHANGE_ICON = 10027;
    public static int GC_CHANGE_ICON = 10028;
    public static int CG_ASK_LOGIN_OK_LATER = 10029;
    public static int GC_HUMAN_RESOURCE_CHANGE = 10030;

    /// <summary>
    /// 10031 and 10032 are not missing: they are taken by the guide-step pair declared at the end
    /// of the class.
    /// </summary>
    public static int CG_CHARGE_BUY = 10033;
    public static int CG_JD_REWARD = 10034;          
    public static int GC_JD_REWARD = 10035;          
    
    public static int CG_CHAT = 10100;

    public  static int CG_ASK_PK_MATCHING = 10120;
    public  static int GC_ASK_PK_MATCHING = 10121;
    public  static int CG_PK_SEND_POS = 10122;
    public  static int GC_PK_SEND_POS = 10123;
    public  static int CG_PK_FIRE_MISSILE = 10124;
    public  static int GC_PK_FIRE_MISSILE = 10125;
    public  static int CG_UP_MISSILE_RESULT = 10126;
    public  static int GC_UP_MISSILE_RESULT = 10127;
    public  static int CG_PK_SEND_SUCCESS = 10128;
    public  static int GC_PK_SEND_SUCCESS = 10129;
    public  static int CG_CANCEL_PK_MATCHING = 10130;
    public  static int CG_QUICK_PK = 10131;
    public  static int CG_START_PK = 10132;     //玩家选择pk
    public  static int GC_START_PK = 10133;     //通知开始pk
    /// <summary>
    /// Friend ids begin a new range at 10200 with no blank line, so the PK block visibly ends at
    /// 10133.
    /// </summary>
    public  static int CG_FRIEND_LIST = 10200;
    public  static int GC_FRIEND_LIST = 10201;
    public  static int CG_FRIEND_SEARCH = 10202;
    public  static int CG_FRIEND_FIND = 10203;
    public  static int CG_FRIEND_ADD = 10204;
    public  static int GC_FRIEND_OP = 10205;
    public  static int CG_FRIEND_ADD_ALL = 10206;
    public  static int GC_FRIEND_ADD_TIP = 10207;
    public  static int CG_FRIEND_ADD_REPLY = 10208;
    public  static int CG_FRIEND_DELETE = 10209;
    public  static int GC_FRIEND_MAPLEVEL_PROGRESS_LIST = 10210;
    public  static int CG_BILLBOARD_LIST = 10280;
    public  static int GC_BILLBOARD_LIST = 10281;
    public  static int CG_GET_BILLBOARD_REWARD = 10282;
    public  static int GC_GET_BILLBOARD_REWARD = 10283;
    /// <summary>
    /// The task range (10250) is declared after the billboard range (10280). Declaration order has
    /// no effect, because each id is only a number.
    /// </summary>
    public  static int GC_TASK_LIST = 10250;
    public  static int CG_UPDATE_TASK = 10251;
    public  static int GC_UPDATE_TASK = 10252;
    public  static int CG_GET_TASK_REWARD = 10253;
    public  static int GC_GET_TASK_REWARD = 10254;
    public  static int GC_ACTIVITY_TYPE_LIST = 10300;
    public  static int CG_ACTIVITY_LSIT = 10301;
    public  static int GC_ACTIVITY_LIST = 10302;
    public  static int CG_ACTIVITY_SIGN_ON = 10303;
    public  static int GC_ACTIVITY_SIGN_ON = 10304;
    /// <summary>
    /// Declared last but numbered inside the account range. Any new id must be checked against
    /// every range, not only against the line above it.
    /// </summary>
    public static int CG_SET_GUIDSTEP = 10031;
    public static int GC_SET_GUIDSTEP = 10032;
}

namespace Protocol
{
    /// <summary>
    /// In GC_HUMAN_INFO it is read into two separate lists, copyRecords and copyPlayCnts. The same
    /// id/value shape serves both, and only their position in the message tells them apart.
    /// </summary>
    public class PRecordItem
    {
        public int id;               //功能id
        public int value;            //记录值
    }

    /// <summary>
    /// Appears in bag snapshots, play-game rewards and resource-change messages. All of them are
    /// filled by ReadMsg.readPBagItemList, so the wire layout of this class must stay the same for
    /// all three.
    /// </summary>
    public class PBagItem
    {
        public int index;                //所处位置 索引从1开始（0表示无限）
        public int itemId;               //物品ID
        public int cnt;                  //数量
    }

    /// <summary>
    /// A car entry comes from ReadMsg.readPCarItemList, which fills both skill lists. Any change to
    /// these fields must match the order that reader and the server use.
    /// </summary>
    public class PCarItem
    {
        public int carType;                 //小车类型
        public int carId;                   //小车资源ID
        public List<int> skills;            //技能技能栏
        public List<int> bagSkills;         //小车技能背包
    }

    public class PFriendItem  //添加好友查找
    {
        public int icon;
        public string iconUrl;
        public string name;
        public List<int> carIds;
    }

    public class PRankItem
    {
        public int rank;
        public string name;
        public int icon;
        public string iconUrl;
        public int score;
    }

    public class PTaskItem
    {
        public int type;      //类型
        public int taskID;    //任务ID
        public int taskValue; //任务值
        public int status;    //完成状态
    }

    /// <summary>
    /// Filled by the list read in GC_ACTIVITY_TYPE_LIST. rewardStatus is a plain int, and this file
    /// gives no meaning to its values.
    /// </summary>
    public class PActivityType
    {
        public int type;
        public int rewardStatus;  
    }

    /// <summary>
    /// Unlike PBagItem it has no slot index, and here it appears only nested in
    /// PActivityItem.rewards.
    /// </summary>
    public class PRewardItem
    {
        public int itemId;               //物品ID
        public int cnt;                  //数量
    }

    /// <summary>
    /// Each entry owns its rewards list. The type it belongs to is not stored here but in the
    /// enclosing GC_ACTIVITY_LIST.type.
    /// </summary>
    public class PActivityItem
    {
        public int dayId;               //编号
        public List<PRewardItem> rewards;
        public int status;              //状态
    }
}

namespace Protocol
{
    /// <summary>
    /// Groups the activity message bodies. Each struct is named after the MsgType id it travels
    /// with, but neither encode nor decode writes or checks that id.
    /// </summary>
    public class ActivityProtocol
    {
        public struct GC_ACTIVITY_TYPE_LIST
        {
            public List<PActivityType> types;
            /// <summary>
            /// Because this is a struct, decode writes into the variable it is called on. Calling
            /// it on a copy, such as a value returned from a property, leaves the original empty.
            /// </summary>
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); types = ReadMsg.readPActivityTypeList();
            }
        }

        public struct CG_ACTIVITY_LIST
        {
            public int type;
            /// <summary>
            /// startWrite must come first and endWrite last. Writes made outside that bracket would
            /// land in another message's bytes.
            /// </summary>
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(type); return WriteMsg.endWrite();
            }
        }

        public struct GC_ACTIVITY_LIST
        {
            public int type;
            public List<PActivityItem> actItems;
            public void decode(byte[] data)
            {
                // The type is read before the list, so the server must send them in that order. If
                // the order were swapped, the first list bytes would be taken as the type.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); actItems = ReadMsg.readPActivityItemList();
            }
        }

        public struct CG_ACTIVITY_SIGN_ON
        {
            public int type;
            public int dayId;
            public byte[] encode()
            {
                // Field order defines the layout. For example, type 3 and dayId 5 are sent as 3
                // then 5, and swapping the two calls would make the server read type 5, day 3.
                WriteMsg.startWrite(); WriteMsg.writeInt(type); WriteMsg.writeInt(dayId); return WriteMsg.endWrite();
            }
        }

        public struct GC_ACTIVITY_SIGN_ON
        {
            public int type;
            public int dayId;
            public int status;
            public void decode(byte[] data)
            {
                // Reads three ints in the order type, dayId, status. The first two echo the
                // sign-on request, so a reply can be matched to the day it answers.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); dayId = ReadMsg.readInt(); status = ReadMsg.readInt();
            }
        }
    }
}

namespace Protocol
{
    public class CharacterProtocol
    {

        /// <summary>
        /// The body is three strings in the order account, pwd, token, with no int between them as
        /// there is in login.
        /// </summary>
        public struct CG_ASK_REGISTER
        {
            public string account;
            public string pwd;
            public string token;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(account); WriteMsg.writeString(pwd); WriteMsg.writeString(token); return WriteMsg.endWrite();
            }
        }

        public struct GC_ASK_REGISTER
        {
            public int errCode;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); errCode = ReadMsg.readInt();
            }
        }

        public struct CG_ASK_LOGIN
        {
            public string account;
            public string pwd;
            public int type;
            public string token;
            public byte[] encode()
            {
                // Login puts an int type between pwd and token, so register and login bodies are
                // not interchangeable even though they share three fields.
                WriteMsg.startWrite(); WriteMsg.writeString(account); WriteMsg.writeString(pwd); WriteMsg.writeInt(type); WriteMsg.writeString(token); return WriteMsg.endWrite();
            }
        }

        public struct GC_ASK_LOGIN
        {
            public int errCode;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); errCode = ReadMsg.readInt();
            }
        }

        public struct GC_HUMAN_INFO
        {
            public int serverTime;
            public string account;
            public string pwd;
            public int accType;
            public string name;
            public int diamond;
            public int coin;
            public int exp;
            public int honor;
            public List<PRecordItem> copyRecords;
            public List<PRecordItem> copyPlayCnts;
            public List<PBagItem> bagDB;
            public List<int> propSkills;        //道具技能栏
            public int nowCarType;                 //当前所开小车
            public List<PCarItem> cars;         //小车信息
            public int pkScore;                 //字段排位积分
            public int icon;
            public string iconUrl;
            public int guidStep;
            /// <summary>
            /// Nineteen fields are read strictly in their declared order. One missing, extra or
            /// reordered read shifts every field after it; for example, skipping honor would make
            /// copyRecords start on the bytes meant for honor.
            /// </summary>
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); serverTime = ReadMsg.readInt();
                account = ReadMsg.readString(); pwd = ReadMsg.readString(); accType = ReadMsg.readInt(); name = ReadMsg.readString();
                diamond = ReadMsg.readInt(); coin = ReadMsg.readInt(); exp = ReadMsg.readInt(); honor = ReadMsg.readInt();
                // The same list reader is called twice in a row. The first result becomes
                // copyRecords and the second copyPlayCnts, so these two calls must stay in this
                // order.
                copyRecords = ReadMsg.readPRecordItemList();
                copyPlayCnts = ReadMsg.readPRecordItemList();
                bagDB = ReadMsg.readPBagItemList();
                propSkills = ReadMsg.readIntList();
                nowCarType = ReadMsg.readInt();
                // Cars come after nowCarType, and that value is expected to name one of the
                // carType entries in this list.
                cars = ReadMsg.readPCarItemList();
                pkScore = ReadMsg.readInt();
                icon = ReadMsg.readInt();
                iconUrl = ReadMsg.readString();
                // guidStep is the last field. A new field appended by the server would be read
                // after it and would not shift anything before it.
                guidStep = ReadMsg.readInt();
            } 
        }

        public struct CG_CHANGE_NAME
        {
            public string name;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(name); return WriteMsg.endWrite();
            }
        }

        public struct GC_CHANGE_NAME
        {
            public int errCode;
            public string name;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); errCode = ReadMsg.readInt(); name = ReadMsg.readString();
            }
        }

        public struct GC_NOW_CAR_INFO
        {
            /// <summary>
            /// Despite the singular name, this holds a whole list, read with the same reader as
            /// GC_HUMAN_INFO.cars.
            /// </summary>
            public List<PCarItem> car;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); car = ReadMsg.readPCarItemList();
            }
        }

        public struct GC_BAG_INFO
        {
            public List<PBagItem> bagDB;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); bagDB = ReadMsg.readPBagItemList();
            }
        }

        public struct CG_ASK_ACTIVE
        {
            public string qrcode;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(qrcode); return WriteMsg.endWrite();
            }
        }

        public struct GC_ASK_ACTIVE
        {
            public int errCode;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); errCode = ReadMsg.readInt();
            }
        }

        /// <summary>
        /// Writes no fields, so the body holds only what startWrite and endWrite produce on their
        /// own.
        /// </summary>
        public struct CG_HEART_BEAT
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct GC_DISCONNECT_NOTIFY
        {
            public int nReason;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); nReason = ReadMsg.readInt();
            }
        }

        public struct CG_ASK_PLAY_GAME
        {
            public int taskId;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(taskId); return WriteMsg.endWrite();
            }
        }

        public struct GC_ASK_PLAY_GAME_REPLY
        {
            public int reply;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); reply = ReadMsg.readInt();
            }
        }

        public struct CG_PLAY_GAME_RESULT
        {
            public int taskId;
            public int coin;
            public int exp;
            public int value1;   //分数或是时间
            public byte[] encode()
            {
                // Sent in the order taskId, coin, exp, value1. The server must read them in the
                // same order, because ints carry no names on the wire.
                WriteMsg.startWrite(); WriteMsg.writeInt(taskId); WriteMsg.writeInt(coin); WriteMsg.writeInt(exp); WriteMsg.writeInt(value1); return WriteMsg.endWrite();
            }
        }

        public struct GC_PLAY_GAME_RESULT
        {
            public int taskId;
            public int copyRecordValue;
            public int playCntValue;
            public int coin;
            public int exp;
            public int honor;       //只有排位赛才会有荣誉和宝箱
            public List<PBagItem> items;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data);
                // Six ints are read before the item list. honor is read on every result, even when
                // the existing comment says it only applies to ranked play.
                taskId = ReadMsg.readInt(); copyRecordValue = ReadMsg.readInt(); playCntValue = ReadMsg.readInt(); coin = ReadMsg.readInt(); exp = ReadMsg.readInt(); honor = ReadMsg.readInt();
                items = ReadMsg.readPBagItemList();
            }
        }

        public struct CG_CAR_UP
        {
            public int type;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(type); return WriteMsg.endWrite();
            }
        }

        /// <summary>
        /// Only type identifies the car upgraded. coin, exp and honor are plain ints whose meaning
        /// as totals or deltas is not set in this file.
        /// </summary>
        public struct GC_CAR_UP_RESULT
        {
            public int type;        //小车类型
            public int coin;
            public int exp;
            public int honor;      
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data);
                type = ReadMsg.readInt(); coin = ReadMsg.readInt(); exp = ReadMsg.readInt(); honor = ReadMsg.readInt();
            }
        }

        public struct CG_CAR_SKILL_INLAY
        {
            public int slot;        //插槽位置
            public int skillType;   // 0小车技能1道具技能
            public int skillId;     // 技能id
            public byte[] encode()
            {
                // slot, then skillType, then skillId. This matches the order of fields in the
                // upgrade request, except that slot takes the place of type.
                WriteMsg.startWrite(); WriteMsg.writeInt(slot); WriteMsg.writeInt(skillType); WriteMsg.writeInt(skillId); return WriteMsg.endWrite();
            }
        }

        public struct CG_CAR_SKILL_TAKE_OFF
        {
            public int slot;    //插槽位置
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(slot); return WriteMsg.endWrite();
            }
        }

        public struct CG_CAR_SKILL_COMPOUND
        {
            public int itemId;  //技能id
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(itemId); return WriteMsg.endWrite();
            }
        }

        public struct CG_SKILL_LV_UP
        {
            public int type;             // 0小车技能1道具技能
            public int skillIndex;       // 技能位，小车暂时为1，道具为 index
            public int skillId;          // 技能ID,用于校验
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(type); WriteMsg.writeInt(skillIndex); WriteMsg.writeInt(skillId); return WriteMsg.endWrite();
            }
        }

        public struct GC_SKILL_LV_UP_RESULT
        {
            public int type;             // 0小车技能1道具技能
            public int skillIndex;       // 技能位，小车暂时为1，道具为 index
            public int skillId;          // 技能ID,用于客户端刷新
            public int coin;
            public void decode(byte[] data)
            {
                // Reads four ints: the three that echo CG_SKILL_LV_UP, then coin.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); skillIndex = ReadMsg.readInt(); skillId = ReadMsg.readInt(); coin = ReadMsg.readInt();
            }
        }

        public struct CG_CAR_USE
        {
            public int carType;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(carType); return WriteMsg.endWrite();
            }
        }

        public struct GC_CAR_USE_RESULT
        {
            public int carType;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); carType = ReadMsg.readInt();
            }
        }

        public struct CG_CHANGE_ICON
        {
            public int icon;
            public string iconUrl;
            public byte[] encode()
            {
                // The int icon is written before the string iconUrl. GC_CHANGE_ICON reads them
                // back in the same order.
                WriteMsg.startWrite(); WriteMsg.writeInt(icon); WriteMsg.writeString(iconUrl); return WriteMsg.endWrite();
            }
        }
        public struct GC_CHANGE_ICON
        {
            public int icon;
            public string iconUrl;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); icon = ReadMsg.readInt(); iconUrl = ReadMsg.readString();
            }
        }

        public struct CG_ASK_LOGIN_OK_LATER
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct CG_CHARGE_BUY
        {
            public int type;    // 2充值
            public int id;
            public byte[] encode()
            {
                // Two ints, type then id. Which catalogue id refers to depends on type.
                WriteMsg.startWrite(); WriteMsg.writeInt(type); WriteMsg.writeInt(id); return WriteMsg.endWrite();
            }
        }

        public struct GC_HUMAN_RESOURCE_CHANGE
        {
            public int opType;
            public List<PBagItem> items;
            public void decode(byte[] data)
            {
                // opType is read before the items, and its values are not defined in this file.
                ReadMsg.startRead(data); opType = ReadMsg.readInt(); items = ReadMsg.readPBagItemList();
            }
        }

        public struct CG_JD_REWARD
        {
            public byte[] encode()
            {
                // Like the heart beat, this request has no fields. The message id alone carries
                // the request.
                WriteMsg.startWrite();
                return WriteMsg.endWrite();
            }
        }

        public struct GC_JD_REWARD
        {
            public int isJDBuy; // 1 成功
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data);
                // One int is read. Only the existing comment's value 1 is given a meaning here.
                isJDBuy = ReadMsg.readInt();
            }
        }
    }
}

namespace Protocol
{
    public class ChatProtocol
    {
        public struct CG_CHAT
        {
            public string msg;

            public byte[] encode()
            {
                // The chat body is a single string with no sender or channel field.
                WriteMsg.startWrite(); WriteMsg.writeString(msg); return WriteMsg.endWrite();
            }
        }
    }
}

namespace Protocol
{
    public class PKProtocol
    {
        public struct CG_ASK_PK_MATCHING
        {
            public int taskId;         
            public int isRobot;        //0表示robot匹配成功
            public byte[] encode()
            {
                // taskId, then isRobot. The value 0 for isRobot has the meaning given in the
                // field's comment.
                WriteMsg.startWrite(); WriteMsg.writeInt(taskId); WriteMsg.writeInt(isRobot); return WriteMsg.endWrite();
            }
        }

        public struct GC_ASK_PK_MATCHING
        {
            public int isRobot;
            public string pkName;
            public int pkScore;
            public int pkCarId;
            public List<int> pkCarSkills;
            public void decode(byte[] data)
            {
                // Reads five values in order: isRobot, pkName, pkScore, pkCarId and then the skill
                // list. The opponent's car is sent as an id plus skills, not as a full PCarItem.
                ReadMsg.startRead(data);isRobot = ReadMsg.readInt();pkName = ReadMsg.readString();pkScore = ReadMsg.readInt();pkCarId=ReadMsg.readInt();pkCarSkills = ReadMsg.readIntList();
            }
        }

        public struct CG_PK_SEND_POS
        {
            public int dis;
            public int totalDis;
            public byte[] encode()
            {
                // dis is written before totalDis. The reply GC_PK_SEND_POS returns only one
                // distance.
                WriteMsg.startWrite(); WriteMsg.writeInt(dis); WriteMsg.writeInt(totalDis); return WriteMsg.endWrite();
            }
        }

        public struct GC_PK_SEND_POS
        {
            public int pkDis;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data);pkDis = ReadMsg.readInt();
            }
        }

        /// <summary>
        /// Firing carries no data, so the message id alone signals the event.
        /// </summary>
        public struct CG_PK_FIRE_MISSILE
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

      
        public struct CG_UP_MISSILE_RESULT
        {
            /// <summary>
            /// The hit flag is sent as an int rather than a bool, and GC_UP_MISSILE_RESULT reads it
            /// back the same way.
            /// </summary>
            public int isHit;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(isHit); return WriteMsg.endWrite();
            }
        }

        public struct GC_UP_MISSILE_RESULT
        {
            public int isHit;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data);isHit = ReadMsg.readInt();
            }
        }

        public struct CG_PK_SEND_SUCCESS
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct GC_PK_SEND_SUCCESS
        {
            public int isWin;
            public int pkScore;
            public void decode(byte[] data)
            {
                // isWin is read before pkScore, and both are ints.
                ReadMsg.startRead(data);isWin = ReadMsg.readInt();pkScore = ReadMsg.readInt();
            }
        }

        /// <summary>
        /// This struct and the two after it have empty bodies like CG_HEART_BEAT. The MsgType id
        /// sent with each is the only thing that tells them apart.
        /// </summary>
        public struct CG_CANCLE_PK_MATCHING
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct CG_QUIT_PK
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct CG_START_PK
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

    }
}
