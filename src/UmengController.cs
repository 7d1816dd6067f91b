/*
 * Wraps static calls on the Android analytics class com.umeng.analytics.game.UMGameAgent. The
 * nested SingletonHolder creates that class and captures the current activity on the first use of
 * Agent or Context, and later calls reuse both objects. InitUmeng calls init with the activity
 * before startLevel.
 */
using UnityEngine;
using UMGameAnalyticsLibForAndroid;

public class UmengController
{
    public static string channel = null;
	
    private static class SingletonHolder
    {
        public static readonly AndroidJavaClass instance_mobclick=null;
        public static readonly AndroidJavaObject instance_context=null;

        /// <summary>
        /// An explicit static constructor runs once, on first access to a field of the holder, so
        /// the Java objects are created lazily and only once.
        /// </summary>
        static SingletonHolder()
        {
            instance_mobclick = new AndroidJavaClass("com.umeng.analytics.game.UMGameAgent");
			UMGameAnalyticsTool.Init(instance_mobclick);
			using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
                instance_context = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
        }
    }

    protected static AndroidJavaClass Agent
    {
        get { return SingletonHolder.instance_mobclick; }
    }

    protected static AndroidJavaObject Context
    {
        get { return SingletonHolder.instance_context; }
    }

	public static void InitUmeng(string appkey)
	{
        // Overwrites any channel value set earlier.
        channel = "baidu";

        UMGameAgentInit();
        Agent.CallStatic("startLevel","Game");
	}


    /// <summary>
    /// Calls the activity's ShowFeedback directly rather than going through Agent, so it does not
    /// trigger creation of SingletonHolder.
    /// </summary>
    public static void UmengFeedBack()
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("ShowFeedback");
	}
	
	public static void UMGameAgentInit()
    {
	    Agent.CallStatic("init", Context);
    }
	
    public static void onResume()
    {
        Agent.CallStatic("onResume", Context);
    }

    public static void onResume(string appkey,string channelId)
    {
        Agent.CallStatic("onResume", Context, appkey, channelId);
    }

    public static void onPause()
    {
        Agent.CallStatic("onPause", Context);
    }

    public static void onKillProcess()
    {
        Agent.CallStatic("onKillProcess", Context);
    }
}
