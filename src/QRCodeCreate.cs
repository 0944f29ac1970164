/*
 * Builds activation strings in the cc:index:id form that GetQRString accepts and logs their AES
 * encryptions. It writes batches to text files under persistentDataPath, either encrypted or as
 * plaintext. Start runs only StartSingleDecode.
 */
using UnityEngine;
using System.IO;

/**
 * 生成二维码测试
 */ 
public class QRCodeCreate : MonoBehaviour
{
	
	public string account = string.Empty;
	/// <summary>
	/// Static, so it is read once when the class is first initialized.
	/// </summary>
	private static string path = Application.persistentDataPath;

	// Use this for initialization
	void Start ()
	{
        StartSingleDecode();
	}

	private void StartSingleDecode()
	{
		string aa = "";
		string str = AES.AESDecrypt(aa);
		Debug.Log ("QRCode = " + str);
	}

	private void StartSingleEncode()
	{
		string str = AES.AESEncrypt(account);
		Debug.Log (str);
	}
	
	private void StartMultiEncode()
	{
		string fileName = path + "/qrcode.txt";
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
		StreamWriter sw = File.CreateText(path + "/qrcode.txt");
		// Writes 300 encrypted codes, one per line. {0:000} pads the index to three digits, so i =
		// 7 gives cc:1:jdzc007.
		for (int i = 1; i <= 300; ++i)
		{
			string s0 = "cc:1:jdzc" + string.Format("{0:000}", i);
			string s = AES.AESEncrypt(s0);
			Debug.Log("qrcode = " + s0 + ", encodeQR = " + s);
			sw.WriteLine(s);
		}
		sw.Flush();
		sw.Close();
	}
	
	private void StartMultiQRCodeForServer()
	{
		string fileName = path + "/qrcodeServer.txt";
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
		StreamWriter sw = File.CreateText(path + "/qrcodeServer.txt");
		// Writes the same 300 codes unencrypted.
		for (int i = 1; i <= 300; ++i)
		{
			string s0 = "cc:1:jdzc" + string.Format("{0:000}", i);
			sw.WriteLine(s0);
		}
		// Adds 160 account codes without padding, cc:1:account41 through cc:1:account200.
		for (int i = 41; i <= 200; ++i)
		{
			string s0 = "cc:1:account" + i;
			sw.WriteLine(s0);
		}
		sw.Flush();
		sw.Close();
	}

	private void AppendToFile(string value)
	{
		StreamWriter sw = new StreamWriter(path, true);
		sw.WriteLine(value);
		sw.Flush();
		sw.Close();
	}
}
