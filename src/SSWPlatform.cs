/*
 * Forwards leaderboard calls from Unity to the Android activity. Each method fetches
 * UnityPlayer.currentActivity and calls the named Java method (SSWInit, SSWUpdateScore or
 * SSWShowRank) on it, so every call depends on that activity defining the method.
 */
using UnityEngine;
public class SSWPlatform
{
    public static void InitSSW(string appid, string secret) {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("SSWInit", appid, secret);
    }

    /// <summary>
    /// The score crosses to Java as a string, so callers convert numeric scores before calling.
    /// </summary>
    public static void ReportScore(string score) {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("SSWUpdateScore", score);
    }
    public static void ShowRank() {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("SSWShowRank");
    }
    /// <summary>
    /// The ShowRank overloads differ only in the arguments passed, which pick the matching Java
    /// overload of SSWShowRank by parameter types.
    /// </summary>
    public static void ShowRank(bool order)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("SSWShowRank", order);
    }
    public static void ShowRank(bool order,string mode)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("SSWShowRank", order, mode);
    }
}
