/*
 * Bridges sharing to the Android activity: InitSocial sends setup values to initShare, and
 * OpenShare sends share text to openShare.
 */
using UnityEngine;

public class SocialSdkController{

	public static void InitSocial(string umengAppKey, string title, string content, string url,bool useWeixin){

		// The array is expanded into seven Java arguments in this order; slots 5 and 6 are always
		// true.
		object[] parmsObject = new object[7];
		parmsObject[0]=umengAppKey;
		parmsObject[1]=title;
		parmsObject[2]=content;
		parmsObject[3]=url;
		parmsObject[4]=useWeixin;
        parmsObject[5] = true;
        parmsObject[6] = true;

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call ("initShare", parmsObject);
	}
	
	public static void OpenShare(string shareContent){
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call("openShare",shareContent);
	}
}
