/*
 * Turns strings into Base64 and back, XORing each character with the repeating KEY on the way,
 * through one lazily created shared instance. Other scripts call decode to obtain tag, animation
 * and coroutine names.
 */
using System;
using System.Text;
using UnityEngine;

public class EncryptManager
{
	public const string KEY = "KKvAdj";

	private static EncryptManager instance;

	public static EncryptManager getInstance()
	{
		if (instance == null) {
			instance = new EncryptManager();
		}
		return instance;
	}
	public string decode(string text)
	{
		byte[] decbuff = Convert.FromBase64String(text);
		return xorMessage(Encoding.UTF8.GetString(decbuff));
	}

	public string encode(string text)
	{
		byte[] encbuff = Encoding.UTF8.GetBytes(xorMessage(text));
		return Convert.ToBase64String(encbuff);
	}

	private string xorMessage(string message)
	{
		try {
			if (message == null) return null;
			char[] keys = KEY.ToCharArray();
			char[] mesg = message.ToCharArray();
			int ml = mesg.Length;
			int kl = keys.Length;
			char[] newmsg = new char[ml];
			for(int i = 0; i < ml; ++i){
				// The key repeats: character i uses KEY[i % 6], so the seventh character uses the
				// first key character again.
				newmsg[i] = (char)(mesg[i]^keys[i%kl]);
			}
			mesg = null;
			keys = null;
			return new string(newmsg);
		} catch (Exception) {
			return null;
		}
	}

}
