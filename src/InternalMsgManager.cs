/*
 * Handles string results passed to one persistent object. A login result becomes a login request
 * to the server, and for the AccountTypeQQ path also an icon update. A scanned code is decrypted
 * and checked before an activation request is sent. A device name is stored in GameData. Bad input
 * mostly ends in a localized message box.
 */
using System;
using UnityEngine;
using BriroFen;
/**
 * 获取本地插件数据
 */ 
public class InternalMsgManager : MonoBehaviour
{
	/// <summary>
	/// Set only by the first Awake to run, so it points at the object that is kept across scene
	/// loads.
	/// </summary>
	public static InternalMsgManager instance = null;

	/// <summary>
	/// Static, so it outlives scene loads. The first Awake sets it, marks its object
	/// DontDestroyOnLoad and takes instance; later copies leave instance unchanged.
	/// </summary>
	private static bool isFirstTime = false;
	private string _account = string.Empty;
	private string _nickname = string.Empty;
	private string _figureurl = string.Empty;

	private void Awake()
	{
		if (!isFirstTime)
		{
			isFirstTime = true;
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	// QQ登录会回调这个方法
	private void GetQQLoginBack(string str)
	{
		if (str == string.Empty)
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qq_login_fail"), 2);
		}
		else
		{
			// ParseMsg must succeed before anything is sent, so _account and _figureurl hold this
			// callback's values; if parsing fails, no request is sent and no message is shown.
			if(ParseMsg(str))
			{
				// 申请登录
				Message.CG_ASK_LOGIN(_account, "qqmima", GameDefine.AccountTypeQQ);
				// 更新头像地址
				Message.CG_CHANGE_ICON(3, _figureurl);
			}
		}
	}
	
	// 微信登录会回调这个方法
	private void GetWXLoginBack(string str)
	{
		if (str == string.Empty)
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("wechat_login_fail"), 2);
		}
		else
		{
			Message.CG_ASK_LOGIN(str, "wxmima", GameDefine.AccountTypeWX);
		}
	}

	/// <summary>
	/// Needs at least three comma-separated fields: account, nickname and icon url. Extra fields
	/// are ignored, so "a,b,c,d" yields a, b and c. It also copies nickname and url into GameData.
	/// </summary>
	private bool ParseMsg(String msg)
	{
		if (msg == null || msg.Length == 0)
		{
			return false;
		}
		string[] retArr = msg.Split(',');
		if (retArr.Length < 3)
		{
			return false;
		}
		// 解释结果
		_account     = retArr[0];
		_nickname    = retArr[1];
		_figureurl   = retArr[2];
		// 存储登录信息
		GameData.qqNickname                  = _nickname;
		GameData.iconUrl    = _figureurl;
		return true;
	}

	//二维码字符串返回
	private void GetQRString(string str)
	{
		// The plaintext must have exactly three colon-separated fields: "cc", an integer from 1 to
		// 9, and a third field not checked here. "cc:1:x" passes and "cc:0:x" fails. A null
		// decrypt result counts as a bad code.
		str = AES.AESDecrypt(str);
		Debug.Log("QRCode = " + str);
		//解析失败或者不是本游戏的二维码
		if (str == null)
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
			return;
		}
		string[] retArr = str.Split(':');
		if (retArr.Length != 3)
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
			return;
		}
		if (retArr[0] != "cc")
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
			return;
		}
		int index = 0;
		if (!int.TryParse(retArr[1], out index))
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
			return;
		}
		if (index < 1 || index > 9)
		{
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
			return;
		}
		//去服务器验证二维码
		Message.CG_ASK_ACTIVE(str);
	}
	//获取设备名称
	private void GetDeviceName(string str)
	{
		// The raw name is stored and also passed to SetSignalSize.
		GameData.deviceName = str;
		Debug.Log("deviceName = " + str);
		GameMonoHelper.GetInstance().SetSignalSize(str);
	}
	//获取蓝牙信号状态信息
	private void GetBleStatus(string status)
	{
	}
}
