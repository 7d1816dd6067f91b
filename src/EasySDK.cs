/*
 * Bridges the game to native share, feedback, analytics and payment plugins through one component
 * that persists across scenes. Awake keeps the first instance, resumes the analytics session and
 * registers the pay callbacks, and Start then initialises analytics and social sharing. The static
 * Call* methods go through the private instance field, so an EasySDK must have woken before they
 * are used. The payment side is given this component's target object name and the method names
 * succMethod and failMethod, which default to PaySuccess and PayFailed.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class EasySDK : MonoBehaviour
{
	private static EasySDK instance;
	public Texture2D shareimg;

	public GameObject MMPayObject;
	
	#region 通过直接Call Ios的方式调用Unity中的方法
	[DllImport("__Internal")]
	public static extern void _umengShare(string shareContent);
	[DllImport("__Internal")]
	public static extern void _umengFeedBack();
	
	[DllImport("__Internal")]
	public static extern void _initAds(int adsPoint);
	//显示广告
	[DllImport("__Internal")]
	public static extern void _showAds();
	//隐藏广告
	[DllImport("__Internal")]
	public static extern void _hideAds();
	#endregion

	#region 友盟平台参数(Umeng)
	public string umengAppKey = "YOUR_UMENG_APP_KEY";
	#endregion

	#region 微信平台参数
	public bool useWeixin = true;
	public string weixinAppId = "YOUR_WEIXIN_APP_ID";
	public string weixinAppSecret = "YOUR_WEIXIN_APP_SECRET";
	#endregion

	#region QQ平台参数
	public string qqAppId = "YOUR_QQ_APP_ID";
	public string qqAppSecret = "YOUR_QQ_APP_SECRET";
	#endregion

	#region 分享参数
	public string shareTitle = "分享标题";
	private string shareContent = "分享内容";
	public string shareUrl = "http://www.studio.example";
	#endregion



	#region MMPay
	public string mmAppId = "YOUR_MM_APP_ID";
	public string mmAppKey = "YOUR_MM_APP_KEY";
	public string succMethod = "PaySuccess";
	public string failMethod = "PayFailed";
	#endregion

	#region 墨迹广告平台参数（适配ios）
	private string adsMogoKey = "YOUR_ADSMOGO_KEY";
	#endregion

	/// <summary>
	/// Finds an existing EasySDK in the scene on first use, or creates a new GameObject named
	/// EasySDK with one, and caches the result.
	/// </summary>
	public static EasySDK Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(EasySDK)) as EasySDK;
                if (instance == null)
                {
                    instance = new GameObject("EasySDK").AddComponent<EasySDK>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {   
        Debug.Log("awake+++++++EasySDK");
        // The first instance to wake claims the singleton and survives scene loads; any later copy
        // destroys its whole GameObject.
        if (instance == null)
        {
            instance = this;
        	DontDestroyOnLoad(gameObject);
			//只需要初始化一次
			UmengController.onResume(umengAppKey, UmengController.channel);

			// Pay is set up only when MMPayObject is assigned, and its name is passed as the
			// receiver of both the success and the failure callbacks.
			if (MMPayObject)
			{
				MMPayController.InitMMPay(mmAppId, mmAppKey, MMPayObject.name, succMethod, MMPayObject.name, failMethod);
			}
            
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

	void Start()
	{
		UmengController.InitUmeng(umengAppKey);
		SocialSdkController.InitSocial(umengAppKey, shareTitle, shareContent, shareUrl, useWeixin);
	}

	void OnApplicationPause(bool pauseStatus)
    {
		if (pauseStatus)
		{
			UmengController.onPause();
		}
		else
		{
			// Pairs with onPause so the session resumes with the same app key and channel as in
			// Awake.
			UmengController.onResume(umengAppKey, UmengController.channel);
		}
    }

	void OnApplicationQuit()
	{
		UmengController.onKillProcess();
	}

	#region 内部调用
	private void UmengShare(string shareContent)
	{
		Debug.Log("3");
		SocialSdkController.OpenShare(shareContent);
	}

	private void UmengFeedBack()
	{
		UmengController.UmengFeedBack();
	}

	/// <summary>
	/// Without an assigned MMPayObject the order is dropped silently, matching Awake, which also
	/// skips pay setup in that case.
	/// </summary>
	private void MMPay(string paycode)
	{
		if (MMPayObject)
		{	Debug.LogWarning("Pay2");
			MMPayController.MMPayOrder(paycode);
		}
	}

	/// <summary>
	/// Maps pay codes to coins (02 gives 5, 03 gives 3, 04 gives 12, 05 gives 50), adds them to
	/// L_Button.Coin_n and saves the total under the "Coin_n" PlayerPrefs key; any other code
	/// changes nothing.
	/// </summary>
	public void PaySuccess(string paycode){
		if (paycode == "PAYCODE_02") {
			L_Button.Coin_n+=5;
			PlayerPrefs.SetInt("Coin_n",L_Button.Coin_n);
				}
		if (paycode == "PAYCODE_03") {
			L_Button.Coin_n+=3;
			PlayerPrefs.SetInt("Coin_n",L_Button.Coin_n);
		}
		if (paycode == "PAYCODE_04") {
			L_Button.Coin_n+=12;
			PlayerPrefs.SetInt("Coin_n",L_Button.Coin_n);
		}
		if (paycode == "PAYCODE_05") {
			L_Button.Coin_n+=50;
			PlayerPrefs.SetInt("Coin_n",L_Button.Coin_n);
		}
	}
	public void PayFailed(){}
	#endregion

	#region 外部调用
	public static void CallShare(string shareContent)
	{
		Debug.Log("2");
		instance.UmengShare(shareContent);
	}

	public static void CallFeedBack()
	{
		instance.UmengFeedBack();
	}

	public static void CallInitAds(int adsPoint)
	{
	}
	
	public static void CallShowAds()
	{
	}
	
	public static void CallHideAds()
	{
	}
	#endregion
  
	/// <summary>
	/// orientationStr and shareimg go only to the Android setup, while shareTitle, shareUrl and
	/// adsMogoKey go only to the iOS setup.
	/// </summary>
	public void SSWSdkConfig(string orientationStr)
	{
		SDKUtil.AndroidConfig(shareimg, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, orientationStr);
		
		SDKUtil.IOSConfig(umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl, adsMogoKey);
	}

	public void ShareCallBack(){
		Debug.Log("UnityShareCallBack");
	}
	public static void CallPay(string paycode){
		Debug.LogWarning("Pay1");
		instance.MMPay(paycode);
	}
}

/// <summary>
/// Each call uses JNI to fetch the static smmPay object on the game's Android main activity class
/// and call a Java method on it, so it only reaches Java in an Android player.
/// </summary>
public class MMPayController
{
	/// <summary>
	/// Unity_Init takes the app id and key, then the success object and method, then the failure
	/// object and method, in that order.
	/// </summary>
	public static void InitMMPay(string appid, string appkey, string succobject, string succmethod, string failobject, string failmethod)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.dorlarel.ZombieMustDie.MainActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("smmPay");
		jo.Call("Unity_Init", appid, appkey, succobject, succmethod, failobject, failmethod);
	}

	public static void MMPayOrder(string paycode)
	{
		Debug.LogWarning("Pay3");
		AndroidJavaClass jc = new AndroidJavaClass("com.dorlarel.ZombieMustDie.MainActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("smmPay");
		jo.Call("Unity_Order", paycode);
	}
}
