/*
 * Turns each client-to-server request into a protocol message object, encodes it to bytes and
 * hands those bytes to the inherited sendMessage, which frames and sends them. Every method
 * follows the same three steps: create an object of the same-named type brought in by the using
 * static directives, copy the parameters into its fields, then call encode(). The MsgType constant
 * passed with the bytes is the command id written into the frame header, so it must match the
 * message being sent. Only register and login add the stored auth key, and only those two make
 * sendMessage recreate the socket before sending.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using static Protocol.CharacterProtocol;
using static Protocol.ChatProtocol;
using static Protocol.GuideProtocal;
using static Protocol.PKProtocol;
using static Protocol.RankProtocol;
using static Protocol.RelationProtocol;
using static Protocol.TaskProtocol;
using static Protocol.ActivityProtocol;

/// <summary>
/// Deriving from MessageManager lets every method call sendMessage unqualified; the class has no
/// fields, so each call is independent of earlier ones.
/// </summary>
public class Message : MessageManager
{
    public static void CG_ASK_REGISTER(string account, string pwd)
    {
        // Inside a method of the same name this line still names the message type, because in a
        // type position C# looks up only types, and the type comes from one of the using static
        // imports.
        CG_ASK_REGISTER msg = new CG_ASK_REGISTER();
        msg.account = account;
        msg.pwd = pwd;
        // The token is read from ConfigData on every call, so a changed auth_key is used by the
        // next register without any reset here.
        msg.token = ConfigData.auth_key;
        byte[] data = msg.encode();
		// sendMessage restarts the static WriteMsg buffer, so the payload must already be a
		// finished byte array when it is passed in, which is why encode() runs first.
		sendMessage (MsgType.CG_ASK_REGISTER, data);
    }
    
    public static void CG_ASK_LOGIN(string account, string pwd, int type)
    {
        CG_ASK_LOGIN msg = new CG_ASK_LOGIN();
        msg.account = account;
        msg.pwd = pwd;
        // type is passed through unchanged; no range check is made on it here.
        msg.type = type;
		msg.token = ConfigData.auth_key;
        byte[] data = msg.encode();
		// As with register, this command id makes sendMessage clear and recreate the socket
		// instance before the frame is sent.
		sendMessage (MsgType.CG_ASK_LOGIN, data);
    }
    
    public static void CG_CHANGE_NAME(string nickname)
    {
        CG_CHANGE_NAME msg = new CG_CHANGE_NAME();
        msg.name = nickname;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_CHANGE_NAME, data);
    }
    
    public static void CG_ASK_ACTIVE(string qrcode)
    {
        CG_ASK_ACTIVE msg = new CG_ASK_ACTIVE();
        msg.qrcode = qrcode;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_ASK_ACTIVE, data);
    }
    
    public static void CG_HEART_BEAT()
    {
        // No fields are assigned, so the request is told apart from others only by its command id.
        CG_HEART_BEAT msg = new CG_HEART_BEAT();
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_HEART_BEAT, data);
    }

	public static void CG_ASK_PLAY_GAME(int taskId)
    {
		CG_ASK_PLAY_GAME msg = new CG_ASK_PLAY_GAME();
        msg.taskId = taskId;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_ASK_PLAY_GAME, data);
    }

	/// <summary>
	/// coin, exp and value1 are sent exactly as the caller gives them; this method does not limit
	/// or check them.
	/// </summary>
	public static void CG_PLAY_GAME_RESULT(int taskId, int coin, int exp, int value1)
    {
		CG_PLAY_GAME_RESULT msg = new CG_PLAY_GAME_RESULT();
        msg.taskId = taskId;
		msg.coin = coin;
		msg.exp = exp;
		msg.value1 = value1;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_PLAY_GAME_RESULT, data);
    }
    
	public static void CG_CAR_UP(int type)
    {
		CG_CAR_UP msg = new CG_CAR_UP();
        msg.type = type;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_CAR_UP, data);
    }

	public static void CG_CAR_SKILL_INLAY(int slot, int skillType, int skillId)
    {
		CG_CAR_SKILL_INLAY msg = new CG_CAR_SKILL_INLAY();
        msg.slot = slot;
        msg.skillType = skillType;
		msg.skillId = skillId;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_CAR_SKILL_INLAY, data);
    }

	public static void CG_CAR_SKILL_TAKE_OFF(int slot)
    {
		CG_CAR_SKILL_TAKE_OFF msg = new CG_CAR_SKILL_TAKE_OFF();
        msg.slot = slot;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_CAR_SKILL_TAKE_OFF, data);
    }

	public static void CG_CAR_SKILL_COMPOUND(int itemId)
    {
		CG_CAR_SKILL_COMPOUND msg = new CG_CAR_SKILL_COMPOUND();
        msg.itemId = itemId;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_CAR_SKILL_COMPOUND, data);
    }
    
	public static void CG_SKILL_LV_UP(int type, int skillIndex, int skillId)
    {
		CG_SKILL_LV_UP msg = new CG_SKILL_LV_UP();
        msg.type = type;
		msg.skillIndex = skillIndex;
		msg.skillId = skillId;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_SKILL_LV_UP, data);
    }

	public static void CG_CAR_USE(int carType)
	{
		CG_CAR_USE msg = new CG_CAR_USE();
		msg.carType = carType;
		byte[] data = msg.encode();
		sendMessage (MsgType.CG_CAR_USE, data);
	}
    
    /// <summary>
    /// Both the numeric icon and the iconUrl string are sent together; the friend and rank lists
    /// read in Packet.cs carry the same icon and iconUrl pair per player.
    /// </summary>
    public static void CG_CHANGE_ICON(int icon, string iconUrl)
    {
        CG_CHANGE_ICON msg = new CG_CHANGE_ICON();
        msg.icon = icon;
		msg.iconUrl = iconUrl;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_CHANGE_ICON, data);
    }
    
    public static void CG_ASK_LOGIN_OK_LATER()
    {
        CG_ASK_LOGIN_OK_LATER msg = new CG_ASK_LOGIN_OK_LATER();
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_ASK_LOGIN_OK_LATER, data);
    }

	public static void CG_CHAT(string msg)
	{
		// The local is named cg because the parameter already uses the name msg, which is also the
		// name of the message's text field.
		CG_CHAT cg = new CG_CHAT ();
		cg.msg = msg;
		byte[] data = cg.encode ();
		sendMessage (MsgType.CG_CHAT, data);
	}

	public static void CG_ASK_PK_MATCHING(int taskID, int isRobot)
    {
		CG_ASK_PK_MATCHING msg = new CG_ASK_PK_MATCHING();
        // The parameter taskID is copied into the field spelled taskId; isRobot is an int sent as
        // given.
        msg.taskId = taskID;
		msg.isRobot = isRobot;
		
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_ASK_PK_MATCHING, data);
    }

	public static void CG_PK_SEND_POS(int dis, int totalDis)
    {
		CG_PK_SEND_POS msg = new CG_PK_SEND_POS();
        msg.dis = dis;
        msg.totalDis = totalDis;
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_PK_SEND_POS, data);
    }
    
	public static void CG_PK_FIRE_MISSILE()
	{
		CG_PK_FIRE_MISSILE msg = new CG_PK_FIRE_MISSILE();
		byte[] data = msg.encode();
		sendMessage (MsgType.CG_PK_FIRE_MISSILE, data);
	}

	public static void CG_UP_MISSILE_RESULT(int isHit)
	{
		CG_UP_MISSILE_RESULT msg = new CG_UP_MISSILE_RESULT();
		msg.isHit = isHit;
		byte[] data = msg.encode();
		sendMessage (MsgType.CG_UP_MISSILE_RESULT, data);
	}

	public static void CG_PK_SEND_SUCCESS()
    {
		CG_PK_SEND_SUCCESS msg = new CG_PK_SEND_SUCCESS();
        byte[] data = msg.encode();
		sendMessage (MsgType.CG_PK_SEND_SUCCESS, data);
    }
	
//  当匹配对手的时候，点击了返回主界面
	public static void CG_CANCLE_PK_MATCHING()
	{
		// No fields are assigned; only the command id tells the server what is asked.
		CG_CANCLE_PK_MATCHING msg = new CG_CANCLE_PK_MATCHING();
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_CANCEL_PK_MATCHING, data);
	}
	
//	当匹配对手成功或开始比赛的时候，可以退出PK
	public static void CG_QUIT_PK()
	{
		CG_QUIT_PK msg = new CG_QUIT_PK();
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_QUICK_PK, data);
	}
	
	public static void CG_START_PK()
	{
		CG_START_PK msg = new CG_START_PK();
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_START_PK, data);
	}
    
    
    
    public static void CG_FRIEND_LIST()
    {
        // No fields are assigned; the whole request is the command id.
        CG_FRIEND_LIST msg = new CG_FRIEND_LIST();
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_LIST, data);
    }
    
    public static void CG_FRIEND_SEARCH()
    {
        // Unlike CG_FRIEND_FIND below, this search sends no name.
        CG_FRIEND_SEARCH msg = new CG_FRIEND_SEARCH();
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_SEARCH, data);
    }
    
    public static void CG_FRIEND_FIND(string name)
    {
        CG_FRIEND_FIND msg = new CG_FRIEND_FIND();
        msg.name = name;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_FIND, data);
    }
    
    public static void CG_FRIEND_ADD(string name)
    {
        CG_FRIEND_ADD msg = new CG_FRIEND_ADD();
        msg.name = name;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_ADD, data);
    }
    
    public static void CG_FRIEND_ADD_ALL(List<string> names)
    {
        CG_FRIEND_ADD_ALL msg = new CG_FRIEND_ADD_ALL();
        // If this list is written with WriteMsg.writeStringList, its count goes out as a signed
        // 16-bit value and each name as a 2-byte-length-prefixed UTF-8 string.
        msg.names = names;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_ADD_ALL, data);
    }
    
    public static void CG_FRIEND_ADD_REPLY(int op, string name)
    {
        CG_FRIEND_ADD_REPLY msg = new CG_FRIEND_ADD_REPLY();
        // op is paired with the name of the player the reply is about.
        msg.op = op;
        msg.name = name;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_ADD_REPLY, data);
    }
    
    public static void CG_FRIEND_DELETE(string name)
    {
        CG_FRIEND_DELETE msg = new CG_FRIEND_DELETE();
        msg.name = name;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_FRIEND_DELETE, data);
    }
    
    public static void CG_BILLBOARD_LIST(int type)
    {
        CG_BILLBOARD_LIST msg = new CG_BILLBOARD_LIST();
        // CG_BILLBOARD_LIST and CG_GET_BILLBOARD_REWARD each send a single int type and nothing
        // else.
        msg.type = type;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_BILLBOARD_LIST, data);
    }
    
    public static void CG_GET_BILLBOARD_REWARD(int type)
    {
        CG_GET_BILLBOARD_REWARD msg = new CG_GET_BILLBOARD_REWARD();
        msg.type = type;
        byte[] data = msg.encode();
        sendMessage(MsgType.CG_GET_BILLBOARD_REWARD, data);
    }

	public static void CG_UPDATE_TASK(List<PTaskItem> tasks)
	{
		CG_UPDATE_TASK msg = new CG_UPDATE_TASK();
		// Each PTaskItem carries type, taskID, taskValue and status; WriteMsg.writePTaskItemList
		// writes them in that order as four big-endian ints, the same layout
		// ReadMsg.readPTaskItemList reads.
		msg.tasks = tasks;
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_UPDATE_TASK, data);
	}
	
	public static void CG_GET_TASK_REWARD(int type, int taskID)
	{
		CG_GET_TASK_REWARD msg = new CG_GET_TASK_REWARD();
		msg.type = type;
		msg.taskID = taskID;
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_GET_TASK_REWARD, data);
	}

	public static void CG_ACTIVITY_LIST(int type)
	{
		CG_ACTIVITY_LIST msg = new CG_ACTIVITY_LIST();
		msg.type = type;
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_ACTIVITY_LSIT, data);
	}
	
	public static void CG_ACTIVITY_SIGN_ON(int type, int dayId)
	{
		CG_ACTIVITY_SIGN_ON msg = new CG_ACTIVITY_SIGN_ON();
		msg.type = type;
		// Two ints are sent, type followed by dayId, both as given.
		msg.dayId = dayId;
		byte[] data = msg.encode();
		sendMessage(MsgType.CG_ACTIVITY_SIGN_ON, data);
	}

	public static void CG_SET_GUIDSTEP(int step)
	{
		CG_SET_GUIDSTEP msg = new CG_SET_GUIDSTEP();
		msg.step = step;
		byte[] data = msg.encode();
		sendMessage (MsgType.CG_SET_GUIDSTEP, data);
	}

	public static void CG_CHARGE_BUY(int type, int goodsId)
	{
		CG_CHARGE_BUY msg = new CG_CHARGE_BUY();
		msg.type = type;
		// goodsId is stored in the message field named id.
		msg.id = goodsId;
		byte[] data = msg.encode();
		sendMessage (MsgType.CG_CHARGE_BUY, data);
	}

	public static void CG_JD_REWARD()
	{
		// No fields are assigned; as with the heartbeat, only the command id identifies the
		// request.
		CG_JD_REWARD msg = new CG_JD_REWARD ();
		byte[] data = msg.encode ();
		sendMessage (MsgType.CG_JD_REWARD, data);
	}
}
