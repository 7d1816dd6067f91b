/*
 * Handles the in-game UI: pause and resume through Time.timeScale, the sound toggle, revives, the
 * bomb skill and the coin shop. Coin_n and Bomb_n are written to PlayerPrefs after each change.
 * Each frame, Update refreshes the counter labels, applies Button.soundState, and disables the
 * bomb, pause, restart and music colliders while paused, over or dead. killall is raised by a bomb
 * or a paid revive and lowered in Update once Enemy_n and Fire_n both reach zero.
 */
using UnityEngine;

public class L_Button : MonoBehaviour 
{
	public GameObject fuhuoYes;
	public GameObject fuhuoNo;
	public GameObject Lcamera;	
	public tk2dSprite Music;
	public GameObject L_Pback;
	
	public GameObject Back;
	public GameObject White;
	public GameObject Play;
	public GameObject Restart;
	public GameObject restart1;
	public GameObject Pause;
	/// <summary>
	/// Read by L_BossControl and L_Bullet to ignore clicks while paused.
	/// </summary>
	public static bool isPause = false;
	public GameObject wait;
	public static bool iswait;
	
	public static int Enemy_n;
	public static int Fire_n;

	public GameObject PayScene1;
	public GameObject PayScene2;
	public static int Coin_n; //记录玩家拥有的钱币数量
	public static int Bomb_n;	//记录玩家拥有的炸弹数量
	public GameObject BombSkill;
	public static bool isfuhuo = false;
	public static bool killall;
	public tk2dTextMesh Pay1_coinN;
	public tk2dTextMesh Pay2_coinN;
	public tk2dTextMesh Pay2_bombN;
	/// <summary>
	/// Resets the static counters on every scene load. The first run seeds 3 coins and 10 bombs and
	/// stores them, and later runs read the saved values.
	/// </summary>
	private void Awake()
	{
		Enemy_n = 0;
		Fire_n = 0;
		killall = false;
		iswait = false;
		//第一次进入游戏
		if(!PlayerPrefs.HasKey("Coin_n"))
		{
			Coin_n = 3;
			PlayerPrefs.SetInt("Coin_n",Coin_n);
		}
		else
			Coin_n = PlayerPrefs.GetInt("Coin_n");
		
		if(!PlayerPrefs.HasKey("Bomb_n"))
		{
			Bomb_n = 10;
			PlayerPrefs.SetInt("Bomb_n",Bomb_n);
		}
		else
			Bomb_n = PlayerPrefs.GetInt("Bomb_n");
	}
	
	void Start () 
	{
		White.renderer.enabled = false;
		Play.gameObject.SetActive(false);
		L_Pback.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// killall stays up until the counters fall to zero; they are not changed in this class.
		if(killall && Enemy_n == 0 && Fire_n == 0)
		{
			killall = false;
		}
		Pay1_coinN.text = Coin_n.ToString();
		Pay2_coinN.text = Coin_n.ToString();
		Pay2_bombN.text = Bomb_n.ToString();
		if(iswait) wait.SetActive(true);
		else wait.SetActive(false);
		//用户打开音乐
		if(Button.soundState == 1)
		{
			Lcamera.GetComponent<AudioListener>().enabled = true;
			Music.spriteId = 0;
			Button.sound = true;
			GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = false;
		}
		//用户关闭音乐
		if(Button.soundState == -1)
		{
			Lcamera.GetComponent<AudioListener>().enabled = false;
			Music.spriteId = 1;
			Button.sound = false;
			GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = true;
		}
		//已经失败或者是暂停
		if(isPause || L_BackGround.isover || L_GameControl.isdie)
		{
			failure();
		}
		else 
		{
			unfailure();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	void ButtonRestart() 
	{
		if(Button.sound)
			this.audio.Play();
		SpecialEnemy.isspecialtime = false;
		SpecialEnemy.blue = false;
		SpecialEnemy.red = false;
		isPause = false;
		Application.LoadLevel(2);
	}
	void RestartBigger() 
	{
		// Restores normal time so the scale animation runs even while paused.
		Time.timeScale = 1f;
		iTween.ScaleFrom (Restart, new Vector3(1.1f,1.1f,1f), 0.1f);
	}
	void rstartBigger()
	{
		Time.timeScale = 1f;
		iTween.ScaleFrom (restart1, new Vector3(1.1f,1.1f,1f), 0.1f);
	}
	void PauseBigger() 
	{
		iTween.ScaleFrom (Pause,new Vector3(1.1f, 1.1f, 1f),0.1f);
	}
	void PauseOnclick()
	{
		if(Button.sound)
			this.audio.Play();
		White.renderer.enabled = true;
		Play.gameObject.SetActive(true);
		L_Pback.SetActive(true);
		isPause = true;
		// Time stops 0.1 s later, leaving time for the press effect; PlayOnclick cancels this if
		// resumed first.
		Invoke("stop",0.1f);
	}
	void PlayBigger()
	{
		iTween.ScaleFrom (Play,new Vector3(1.1f, 1.1f, 1f),0.1f);
	}
	void PlayOnclick()
	{
		if(Button.sound)
			this.audio.Play();
		if(SpecialEnemy.blue)
		{
			// Resuming keeps half speed while SpecialEnemy.blue is set.
			Time.timeScale = 0.5f;
		}
		else
		{
			Time.timeScale = 1f;
		}
		White.renderer.enabled = false;
		Play.gameObject.SetActive(false);
		L_Pback.SetActive(false);
		isPause = false;
		CancelInvoke("stop");
	}
	void failure()
	{
		BombSkill.collider.enabled = false;
		Pause.collider.enabled = false;
		Restart.collider.enabled = false;
		Music.collider.enabled = false;
	}
	void unfailure()
	{
		BombSkill.collider.enabled = true;
		Music.collider.enabled = true;
		Pause.collider.enabled = true;
		Restart.collider.enabled = true;
	}

	void BackDown() 
	{
		iTween.ScaleFrom (Back,new Vector3(1.1f, 1.1f, 1.1f),0.1f);
	}
	void BackOnClick() 
	{
		if(Button.sound)
			this.audio.Play();
		Application.LoadLevel(0);
		// Time.timeScale persists across scene loads, so it is reset after leaving a paused game.
		Time.timeScale = 1f;
		isPause = false;
	}
	void stop()
	{
		Time.timeScale = 0f;
	}
	void MusicDown() 
	{
		iTween.ScaleFrom (Music.gameObject,new Vector3(1.1f, 1.1f, 1.1f),0.1f);
	}
	void MusicOnClick() 
	{
		// Toggles between 1 and -1 and saves the result under "sound" for later sessions.
		Button.soundState *= -1;
		this.audio.Play();
		PlayerPrefs.SetInt("sound",Button.soundState);
	}
	
	void fuhuoYDown()
	{
		iTween.ScaleFrom (fuhuoYes,new Vector3(1.1f, 1.1f, 1.1f),0.1f);
	}
	//出现复活页面  点击yes
	void fuhuoYOnClick()
	{
		if(Button.sound)
			this.audio.Play();
		// Needs at least one coin; otherwise the purchase panel opens.
		if(Coin_n - 1 >= 0)
		{
			Coin_n -= 1;
			PlayerPrefs.SetInt("Coin_n",Coin_n);
			isfuhuo = true;
			// killall is raised only when enemies remain.
			if(Enemy_n > 0)
			killall = true;
		}
		else
			PayScene1.SetActive(true);
	}
	void FuHuo()
	{	
		isfuhuo = true;
	}
	void fuhuoNDown()
	{
		iTween.ScaleFrom (fuhuoNo,new Vector3(1.1f, 1.1f, 1.1f),0.1f);
	}
	//出现复活页面   点击no
	void fuhuoNOnClick()
	{
		if(Button.sound)
			this.audio.Play();
		GameEventManager.TriggerGameOver(); //直接输出gameover
	}
	
	void Button_Share()
	{
		if(Button.sound)
			this.audio.Play();
		string shareText = "别问我复活了几次,反正就是打到了"+L_Enemy.score+"分，求超越!";
		EasySDK.CallShare(shareText);
	}
	void Pay1_close()
	{
		PayScene1.SetActive(false);
	}
	void Pay1jiao()
	{
		//确保第一次购买
		if(!PlayerPrefs.HasKey("Pay_1jiao"))
		{
			EasySDK.CallPay("PAYCODE_02");
			PlayerPrefs.SetInt("Pay_1jiao",1);
		}
	}
	void Pay1yuan()
	{
		EasySDK.CallPay("PAYCODE_03");
	}
	void Pay3yuan()
	{
		EasySDK.CallPay("PAYCODE_04");
	}
	void Pay10yuan()
	{
		EasySDK.CallPay("PAYCODE_05");
	}
	void Skill_Bomb()
	{
		//背包中的炸弹数量大于0
		if(Bomb_n - 1 >= 0)
		{
			killall = true;
			Bomb_n -= 1;
			PlayerPrefs.SetInt("Bomb_n",Bomb_n);
		}
		else
			PayScene2.SetActive(true);
	}
	void Pay2_close()
	{
		PayScene2.SetActive(false);
	}
	/// <summary>
	/// Trades one coin for three bombs; Buy12 and Buy50 follow the same check-then-deduct pattern
	/// at other rates.
	/// </summary>
	void Buy3()
	{
		if(Coin_n - 1 >= 0)
		{
			Coin_n -= 1;
			PlayerPrefs.SetInt("Coin_n",Coin_n);
			Bomb_n += 3;
			PlayerPrefs.SetInt("Bomb_n",Bomb_n);
		}
		else
			PayScene1.SetActive(true);
	}
	void Buy12()
	{
		if(Coin_n - 3 >= 0)
		{
			Coin_n -= 3;
			PlayerPrefs.SetInt("Coin_n",Coin_n);
			Bomb_n += 12;
			PlayerPrefs.SetInt("Bomb_n",Bomb_n);
		}
		else
			PayScene1.SetActive(true);
	}
	void Buy50()
	{
		if(Coin_n - 10 >= 0)
		{
			Coin_n -= 10;
			PlayerPrefs.SetInt("Coin_n",Coin_n);
			Bomb_n += 50;
			PlayerPrefs.SetInt("Bomb_n",Bomb_n);
		}
		else
			PayScene1.SetActive(true);
	}
	void Bt_music()
	{
		if(Button.sound)
			this.audio.Play();
	}
}
