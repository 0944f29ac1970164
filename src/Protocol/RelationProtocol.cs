/*
 * Message structs for friends, billboards, and daily tasks and achievements. Each encode writes
 * its fields between WriteMsg.startWrite and endWrite and returns the bytes. Each decode calls
 * ReadMsg.startRead and reads the fields back in declared order, so that order must match the
 * other side exactly. WriteMsg and ReadMsg are used through static calls, so each message is built
 * or read completely within one call.
 */
using System.Collections.Generic;

namespace Protocol
{
    /// <summary>
    /// Friend messages. As in DataProtocol.cs, the ReadMsg and WriteMsg call order is the field
    /// order on the wire.
    /// </summary>
    public class RelationProtocol
    {
        public struct CG_FRIEND_LIST
        {
            public byte[] encode()
            {
                // No fields: the body is whatever endWrite gives right after startWrite.
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        /// <summary>
        /// type 0 is the friend list, 1 the requests, 2 the search list and 3 a found player.
        /// </summary>
        public struct GC_FRIEND_LIST
        {
            public int type;
            public List<PFriendItem> friends;
            public void decode(byte[] data)
            {
                // type is read before the list; reading them in another order would misread the
                // bytes.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); friends = ReadMsg.readPFriendItemList();
            }
        }

        public struct CG_FRIEND_SEARCH
        {
            public byte[] encode()
            {
                WriteMsg.startWrite(); return WriteMsg.endWrite();
            }
        }

        public struct CG_FRIEND_FIND
        {
            public string name;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(name); return WriteMsg.endWrite();
            }
        }

        public struct CG_FRIEND_ADD
        {
            public string name;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(name); return WriteMsg.endWrite();
            }
        }

        public struct GC_FRIEND_OP
        {
            public int errCode;
            public string name;
            public void decode(byte[] data)
            {
                // errCode comes first, then the name it concerns.
                ReadMsg.startRead(data); errCode = ReadMsg.readInt(); name = ReadMsg.readString();
            }
        }

        public struct CG_FRIEND_ADD_ALL
        {
            public List<string> names;
            public byte[] encode()
            {
                // All the names go as one string list in a single message.
                WriteMsg.startWrite(); WriteMsg.writeStringList(names); return WriteMsg.endWrite();
            }
        }

        public struct GC_FRIEND_ADD_TIP
        {
            public List<string> names;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); names = ReadMsg.readStringList();
            }
        }

        public struct CG_FRIEND_ADD_REPLY
        {
            public int op;
            public string name;
            public byte[] encode()
            {
                // op is an AddFriendReply value, 1 to accept and 2 to reject, and it is written
                // before the name.
                WriteMsg.startWrite(); WriteMsg.writeInt(op); WriteMsg.writeString(name); return WriteMsg.endWrite();
            }
        }

        public struct CG_FRIEND_DELETE
        {
            public string name;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeString(name); return WriteMsg.endWrite();
            }
        }

        public struct GC_FRIEND_MAPLEVEL_PROGRESS_LIST
        {
            public int taskId;
            public List<PFriendItem> friends;
            public void decode(byte[] data)
            {
                // Same layout as GC_FRIEND_LIST, but led by taskId instead of a list type.
                ReadMsg.startRead(data); taskId = ReadMsg.readInt(); friends = ReadMsg.readPFriendItemList();
            }
        }
    }

    /// <summary>
    /// Billboard messages, in the same field-order rule.
    /// </summary>
    public class RankProtocol
    {
        public struct CG_BILLBOARD_LIST
        {
            public int type;
            public byte[] encode()
            {
                // type selects the billboard, and GC_BILLBOARD_LIST carries it back as its first
                // field.
                WriteMsg.startWrite(); WriteMsg.writeInt(type); return WriteMsg.endWrite();
            }
        }

        public struct GC_BILLBOARD_LIST
        {
            public int type;
            public List<PRankItem> membs;
            public int myRank;
            public void decode(byte[] data)
            {
                // myRank follows the whole list, so it can be read only after every PRankItem.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); membs = ReadMsg.readPRankItemList(); myRank = ReadMsg.readInt();
            }
        }

        public struct CG_GET_BILLBOARD_REWARD
        {
            public int type;
            public byte[] encode()
            {
                WriteMsg.startWrite(); WriteMsg.writeInt(type); return WriteMsg.endWrite();
            }
        }

        public struct GC_GET_BILLBOARD_REWARD
        {
            public int type;
            public int myRank;
            public int rewardStatus;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); type = ReadMsg.readInt(); myRank = ReadMsg.readInt(); rewardStatus = ReadMsg.readInt();
            }
        }
    }

    /// <summary>
    /// Daily task and achievement messages, in the same field-order rule.
    /// </summary>
    public class TaskProtocol
    {
        public struct GC_TASK_LIST
        {
            public int type;
            public List<PTaskItem> tasks;
            public void decode(byte[] data)
            {
                // type leads, as in GC_FRIEND_LIST, followed by the task list.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); tasks = ReadMsg.readPTaskItemList();
            }
        }

        public struct CG_UPDATE_TASK
        {
            public List<PTaskItem> tasks;
            public byte[] encode()
            {
                // Sends a whole list of task items in one message.
                WriteMsg.startWrite(); WriteMsg.writePTaskItemList(tasks); return WriteMsg.endWrite();
            }
        }

        public struct GC_UPDATE_TASK
        {
            public int type;
            public int taskID;
            public int taskValue;
            public int status;
            public void decode(byte[] data)
            {
                // Four ints in this order; dropping or reordering one read shifts every later
                // value.
                ReadMsg.startRead(data); type = ReadMsg.readInt(); taskID = ReadMsg.readInt(); taskValue = ReadMsg.readInt(); status = ReadMsg.readInt();
            }
        }

        public struct CG_GET_TASK_REWARD
        {
            public int type;
            public int taskID;
            public byte[] encode()
            {
                // type comes before taskID; the same pair leads GC_GET_TASK_REWARD, followed by a
                // status.
                WriteMsg.startWrite(); WriteMsg.writeInt(type); WriteMsg.writeInt(taskID); return WriteMsg.endWrite();
            }
        }

        public struct GC_GET_TASK_REWARD
        {
            public int type;
            public int taskID;
            public int status;
            public void decode(byte[] data)
            {
                ReadMsg.startRead(data); type = ReadMsg.readInt(); taskID = ReadMsg.readInt(); status = ReadMsg.readInt();
            }
        }
    }
}
