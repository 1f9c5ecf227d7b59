/*
 * Sends text joined with a URL to the Android share helper.
 */
using UnityEngine;

public class SocialShare {

	public static void SendShareMsg(string text,string url ){
		GPShare.instance.ShareToAndroid ("My Share", text + url);
	}
}
