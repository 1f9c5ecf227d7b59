/*
 * Sends text to an Android share plugin. Start loads the plugin's Java class and the current Unity
 * activity into static fields. OnShare passes a fixed title and body through ShareToAndroid to
 * CallShare, which calls the plugin's static share method with an empty subject. CallShare reads
 * the static class, so it needs Start to have run first.
 */
using UnityEngine;

public class GPShare : MonoBehaviour
{
    private static AndroidJavaClass sharePluginClass; 
    private static AndroidJavaClass unityPlayer; 
    private static AndroidJavaObject currActivity; 
    public static GPShare instance { get; private set; }

    void Awake()
    {
        // instance points to the most recently awoken GPShare.
        instance = this;
    }
    void Start()
    {
        //获取android自定义class
        sharePluginClass = new AndroidJavaClass("com.ari.tool.UnityAndroidTool");
        if (sharePluginClass == null)
        {
            Debug.Log("sharePluginClass is null");
        }
        else
        {
            Debug.Log("sharePluginClass is not null");
        }
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }
    public void OnShare()
    {
        // The title and body are fixed strings and cannot be changed by the caller.
        string tempTitle = "我的分享！";
        string tempBody = "快来和我一起玩吧.  www.zenbetix.com";
        ShareToAndroid(tempTitle, tempBody);
    }

    public void ShareToAndroid(string title, string msgText)
    {
        // The subject is always empty on this path.
        CallShare(title, string.Empty, msgText);
    }

    public static void CallShare(string handline, string subject, string text)
    {
        sharePluginClass.CallStatic("share", handline, subject, text);
    }
}
