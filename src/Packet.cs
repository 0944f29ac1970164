/*
 * Holds the byte-level encoder and decoder for network messages, both working on static state, so
 * only one message can be written and one read at a time. WriteMsg appends big-endian integers and
 * 2-byte-length-prefixed UTF-8 strings to a growing array between startWrite and endWrite;
 * sendMessage in MessageManager uses it to build each frame header. ReadMsg walks a buffer set by
 * startRead with a cursor, and each read copies the next bytes and moves past them. Lists on the
 * wire are a 2-byte count followed by that many items, and readers must be called in exactly the
 * order the sender wrote the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Protocol;

public class WriteMsg
{
    /// <summary>
    /// Each write builds a new array with Concat and ToArray instead of growing this one in place,
    /// so an array already returned by endWrite is not changed by later writes.
    /// </summary>
    static byte[] mWriteMsg;
    public static void startWrite()
    {
        // Must be called before the first write; until the first startWrite the field is null and
        // Concat would throw.
        mWriteMsg = new byte[0];
    }
    
    public static byte[] endWrite()
    {
        // Returns the buffer itself, not a copy; the next startWrite swaps in a new array rather
        // than clearing this one.
        return mWriteMsg;
    }
    
    public static void writeShort(short value)
    {
        byte[] tempByte = BitConverter.GetBytes(value);
        // BitConverter uses host byte order, so reversing on little-endian hosts makes the output
        // big-endian: 18 is written as 00 12.
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tempByte);
        }
        mWriteMsg = mWriteMsg.Concat(tempByte).ToArray();
    }
    
    public static void writeUshort(ushort value)
    {
        byte[] tempByte = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tempByte);
        }
        mWriteMsg = mWriteMsg.Concat(tempByte).ToArray();
    }
    
    public static void writeInt(int value)
    {
        // Same big-endian rule over 4 bytes: 23 is written as 00 00 00 17.
        byte[] tempByte = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tempByte);
        }
        mWriteMsg = mWriteMsg.Concat(tempByte).ToArray();
    }
    
    public static void writeUint(uint value)
    {
        byte[] tempByte = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tempByte);
        }
        mWriteMsg = mWriteMsg.Concat(tempByte).ToArray();
    }
    
    public static void writeChar(char value)
    {
        // Keeps only the first of the two bytes GetBytes returns; on a little-endian host that is
        // the low byte, so 'A' (0x0041) is written as 41 and the high byte of any char above 0xFF
        // is dropped. readChar reads the single byte back.
        byte[] tempByte = BitConverter.GetBytes(value);
        byte[] tempByte2 = new byte[1];
        Array.Copy(tempByte, 0, tempByte2, 0, 1);
        mWriteMsg = mWriteMsg.Concat(tempByte2).ToArray();
    }
    
    public static void writeString(string value)
    {
        // The prefix counts UTF-8 bytes, not characters: "ab" is written as 00 02 61 62 and "é" as
        // 00 02 C3 A9. A null value makes GetBytes throw.
        byte[] str = Encoding.UTF8.GetBytes(value);
        // The prefix is a signed 16-bit value, matching readString, which reads it back with
        // ToInt16.
        short length = (short)str.Length;
        byte[] tempByte = BitConverter.GetBytes(length);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tempByte);
        }
        mWriteMsg = mWriteMsg.Concat(tempByte).Concat(str).ToArray();
    }

    public static void writeBytes(byte[] value)
    {
        // Raw bytes get no length prefix, so the reader must already know the length, as readBytes
        // takes it as an argument.
        mWriteMsg = mWriteMsg.Concat(value).ToArray();
    }

    public static void writeStringList(List<string> value)
    {
        // An empty list is written as just 00 00.
        writeShort((short)value.Count);
        for (int i = 0; i < value.Count; i++)
        {
            writeString(value[i]);
        }
    }

    public static void writePTaskItemList(List<PTaskItem> value)
    {
        // Each task takes 16 bytes in the order type, taskID, taskValue, status, so two tasks make
        // 2 + 32 = 34 bytes.
        writeShort((short)value.Count);
        for (int i = 0; i < value.Count; i++)
        {
            writeInt(value[i].type);
            writeInt(value[i].taskID);
            writeInt(value[i].taskValue);
            writeInt(value[i].status);
        }
    }
}

public class ReadMsg
{
    /// <summary>
    /// Buffer and cursor are shared by every read method; mPosition always points at the next
    /// unread byte.
    /// </summary>
    static byte[] mReadMsg;
    static int mPosition;

    public static void startRead(byte[] msg)
    {
        // The array is kept by reference and the cursor restarts at 0, so a new startRead abandons
        // any half-read message.
        mReadMsg = msg;
        mPosition = 0;
    }
    
    public static int readInt()
    {
        byte[] tmpByte = new byte[4];
        // Array.Copy throws ArgumentException when fewer than 4 bytes remain, and the cursor moves
        // only after the copy succeeds, so a failed read leaves it where it was.
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 4);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        mPosition += 4;
        return BitConverter.ToInt32(tmpByte, 0);
    }
    
    public static uint readUint()
    {
        byte[] tmpByte = new byte[4];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 4);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        mPosition += 4;
        return BitConverter.ToUInt32(tmpByte, 0);
    }
    
    public static short readShort()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        mPosition += 2;
        return BitConverter.ToInt16(tmpByte, 0);
    }
    
    public static ushort readUshort()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        mPosition += 2;
        return BitConverter.ToUInt16(tmpByte, 0);
    }
    
    public static char readChar()
    {
        // One byte becomes one char, mirroring writeChar, so only values 0 to 255 come back.
        char value = (char)mReadMsg[mPosition];
        mPosition += 1;
        return value;
    }

	public static string readString()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        // A zero length gives an empty string; a negative one makes the array allocation below
        // throw OverflowException after the cursor has already moved past the prefix.
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        tmpByte = new byte[length];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, length);
        string value = Encoding.UTF8.GetString(tmpByte);
        mPosition += length;
        return value;
    }

	public static List<string> readStringList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        // The count is signed; a negative count skips the loop and returns an empty list with the
        // 2 prefix bytes consumed.
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<string> value = new List<string>();
        for(int i=0; i<length; i++)
        {
			string str = readString();
            value.Add(str);
        }
        return value;
    }
    
    public static byte[] readBytes(int length)
    {
        // Zero or negative length returns null rather than an empty array, and the cursor does not
        // move.
        if(length <= 0)
        {
            return null;
        }
        byte[] tmpByte = new byte[length];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, length);
        mPosition += length;
        return tmpByte;
    }
    
    public static List<int> readIntList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        // Example: 00 02 00 00 00 07 00 00 00 09 gives [7, 9] and advances the cursor 10 bytes.
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<int> IntList = new List<int>();
        for(int i=0; i<length; i++)
        {
            IntList.Add(readInt());
        }
        return IntList;
    }
    
    public static List<PRecordItem> readPRecordItemList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<PRecordItem> PRecordItemList = new List<PRecordItem>();
        for(int i=0; i<length; i++)
        {
            // Each record is 8 bytes: id then value.
            PRecordItem tmpPRecordItem = new PRecordItem();
            tmpPRecordItem.id = readInt();
            tmpPRecordItem.value = readInt();
            PRecordItemList.Add(tmpPRecordItem);
        }
        return PRecordItemList;
    }
    
    public static List<PBagItem> readPBagItemList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<PBagItem> PBagItemList = new List<PBagItem>();
        for(int i=0; i<length; i++)
        {
            // Each bag entry is 12 bytes: index, itemId, cnt.
            PBagItem tmpPBagItem = new PBagItem();
            tmpPBagItem.index = readInt();
            tmpPBagItem.itemId = readInt();
            tmpPBagItem.cnt = readInt();
            PBagItemList.Add(tmpPBagItem);
        }
        return PBagItemList;
    }
    
	public static List<PCarItem> readPCarItemList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<PCarItem> carItemList = new List<PCarItem>();
        for(int i=0; i<length; i++)
        {
			// Car items vary in size because skills and bagSkills are nested int lists, each with
			// its own 2-byte count: a car with 3 skills and 1 bag skill takes 8 + 2 + 12 + 2 + 4 =
			// 28 bytes.
			PCarItem tmpCarItem = new PCarItem();
			tmpCarItem.carType = readInt();
			tmpCarItem.carId = readInt();
			tmpCarItem.skills = readIntList();
			tmpCarItem.bagSkills = readIntList();
			carItemList.Add(tmpCarItem);
        }
        return carItemList;
    }
    
    public static List<PFriendItem> readPFriendItemList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<PFriendItem> friendItemList = new List<PFriendItem>();
        for(int i=0; i<length; i++)
        {
            PFriendItem tmpPFriendItem = new PFriendItem();
            // Field order is icon, iconUrl, name, carIds, while readPRankItemList puts name before
            // icon, so the two item layouts are not interchangeable.
            tmpPFriendItem.icon = readInt();
			tmpPFriendItem.iconUrl = readString();
            tmpPFriendItem.name = readString();
            tmpPFriendItem.carIds = readIntList();
			friendItemList.Add(tmpPFriendItem);
        }
        return friendItemList;
    }
    
    public static List<PRankItem> readPRankItemList()
    {
        byte[] tmpByte = new byte[2];
        Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(tmpByte);
        }
        short length = BitConverter.ToInt16(tmpByte, 0);
        mPosition += 2;
        List<PRankItem> rankItemList = new List<PRankItem>();
        for(int i=0; i<length; i++)
        {
            PRankItem tmpPRankItem = new PRankItem();
            // Order is rank, name, icon, iconUrl, score; the two strings make each item's size
            // depend on their byte lengths.
            tmpPRankItem.rank = readInt();
            tmpPRankItem.name = readString();
            tmpPRankItem.icon = readInt();
            tmpPRankItem.iconUrl = readString();
            tmpPRankItem.score = readInt();
			rankItemList.Add(tmpPRankItem);
        }
        return rankItemList;
    }
    
	public static List<PTaskItem> readPTaskItemList()
	{
		byte[] tmpByte = new byte[2];
		Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
		if (BitConverter.IsLittleEndian)
		{
			Array.Reverse(tmpByte);
		}
		short length = BitConverter.ToInt16(tmpByte, 0);
		mPosition += 2;
		List<PTaskItem> taskList = new List<PTaskItem>();
		for(int i=0; i<length; i++)
		{
			PTaskItem tmpPTaskItem = new PTaskItem();
			// Mirrors writePTaskItemList field for field, so task lists sent and received share
			// one layout of four ints per item.
			tmpPTaskItem.type = readInt();
			tmpPTaskItem.taskID = readInt();
			tmpPTaskItem.taskValue = readInt();
			tmpPTaskItem.status = readInt();
			taskList.Add(tmpPTaskItem);
		}
		return taskList;
	}

	public static List<PActivityType> readPActivityTypeList()
	{
		byte[] tmpByte = new byte[2];
		Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
		if (BitConverter.IsLittleEndian)
		{
			Array.Reverse(tmpByte);
		}
		short length = BitConverter.ToInt16(tmpByte, 0);
		mPosition += 2;
		List<PActivityType> activityTypeList = new List<PActivityType>();
		for(int i=0; i<length; i++)
		{
			PActivityType tmpPActivityType = new PActivityType();
			// Each entry is 8 bytes: type then rewardStatus.
			tmpPActivityType.type = readInt();
			tmpPActivityType.rewardStatus = readInt();
			activityTypeList.Add(tmpPActivityType);
		}
		return activityTypeList;
	}

	public static List<PRewardItem> readPRewardItemList()
	{
		byte[] tmpByte = new byte[2];
		Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
		if (BitConverter.IsLittleEndian)
		{
			Array.Reverse(tmpByte);
		}
		short length = BitConverter.ToInt16(tmpByte, 0);
		mPosition += 2;
		List<PRewardItem> rewardItemList = new List<PRewardItem>();
		for(int i=0; i<length; i++)
		{
			PRewardItem tmpPRewardItem = new PRewardItem();
			// Each reward is 8 bytes: itemId then cnt.
			tmpPRewardItem.itemId = readInt();
			tmpPRewardItem.cnt = readInt();
			rewardItemList.Add(tmpPRewardItem);
		}
		return rewardItemList;
	}
	
	public static List<PActivityItem> readPActivityItemList()
	{
		byte[] tmpByte = new byte[2];
		Array.Copy(mReadMsg, mPosition, tmpByte, 0, 2);
		if (BitConverter.IsLittleEndian)
		{
			Array.Reverse(tmpByte);
		}
		short length = BitConverter.ToInt16(tmpByte, 0);
		mPosition += 2;
		List<PActivityItem> activityItemList = new List<PActivityItem>();
		for(int i=0; i<length; i++)
		{
			PActivityItem tmpPActivityItem = new PActivityItem();
			// status comes after the nested reward list, so its offset depends on the reward
			// count: with 2 rewards an item takes 4 + 2 + 16 + 4 = 26 bytes.
			tmpPActivityItem.dayId = readInt();
			tmpPActivityItem.rewards = readPRewardItemList();
			tmpPActivityItem.status = readInt();
			activityItemList.Add(tmpPActivityItem);
		}
		return activityItemList;
	}
}
