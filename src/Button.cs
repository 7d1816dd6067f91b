/*
 * Drives the in-game buttons and the shared sound and pause state. Each frame it applies
 * soundState to the listener, the music icon, the camera audio and the static sound flag other
 * scripts read. It also turns off the pause, restart and music colliders while paused or after
 * game over. The ...Bigger and ...Down methods play a press-scale tween; the ...OnClick methods
 * pause, resume, go to the menu, toggle sound or share. Pausing sets isPause at once but freezes
 * Time.timeScale 0.1 s later through stop.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	
	public GameObject Pback;
	public GameObject Tcamera;
	public GameObject Back;
	public GameObject White;
	public GameObject Play;
	public GameObject Restart;
	public GameObject restart1;
	public GameObject Pause;
	public tk2dSprite Music;
	public static bool sound;
	public static bool isPause;
	/// <summary>
	/// 1 means sound on and -1 off; MusicOnClick flips it and writes it to PlayerPrefs under
	/// "sound", and this class only writes that key.
	/// </summary>
	public static int soundState = 1;
	void Awake () {
		
	}
	
	
	void Start () {
		
		
		White.renderer.enabled = false;
		Play.gameObject.SetActive(false);
		Pback.gameObject.SetActive(false);
	}
	

	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		// soundState is 1 for sound on and -1 for off. It is applied every frame, so a toggle takes
		// effect on the next frame.
		if(soundState == 1)
		{
			Tcamera.GetComponent<AudioListener>().enabled = true;
			Music.spriteId = 0;
			sound = true;
			GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = false;
		}
		if(soundState == -1)
		{
			Tcamera.GetComponent<AudioListener>().enabled = false;
			Music.spriteId = 1;
			sound = false;
			GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = true;
		}
		
		if(isPause || BackGround.isover)
		{
			failure();
		}
		else
		{
			unfailure();
		}
		
	}

	void ButtonRestart()
	{
		if(sound){
			
			audio.Play();
			
		}
		// Special-time flags are statics that survive LoadLevel, so they are cleared before
		// reloading.
		SpecialEnemy.Addamount = false;
		SpecialEnemy.isspecialtime = false;
		SpecialEnemy.blue = false;
		SpecialEnemy.red = false;
		isPause = false;
		Application.LoadLevel(1);
	}

	void RestartBigger()
	{
		// Press handlers restore normal time, so a restart pressed while paused does not load a
		// frozen scene.
		Time.timeScale = 1;
		iTween.ScaleFrom(Restart,new Vector3(1.1f,1.1f,1.0f),0.1f);
	}
	void rstartBigger()
	{
		Time.timeScale = 1;
		iTween.ScaleFrom(restart1,new Vector3(1.1f,1.1f,1.0f),0.1f);
		
	}
	
	void PauseBigger()
	{
		iTween.ScaleFrom(Pause,new Vector3(1.1f,1.1f,1.0f),0.1f);
	}
	
	void PauseOnclick()
	{
		
		if(sound){
			
			audio.Play();
		}
		White.renderer.enabled = true;
		Play.gameObject.SetActive(true);
		Pback.gameObject.SetActive(true);
		isPause = true;
		// Invoke uses scaled time, so it is scheduled while time still runs; the overlay shows
		// first and time stops 0.1 s later.
		Invoke("stop",0.1f);
		
	}
	
	void PlayBigger()
	{
		iTween.ScaleFrom(Play,new Vector3(1.1f,1.1f,1.0f),0.1f);
	}
	void PlayOnclick()
	{
		if(sound){
			
			audio.Play();
		}
		if(SpecialEnemy.blue)
		{
			// Resuming during the blue special state keeps its half-speed time instead of
			// restoring 1.
			Time.timeScale = 0.5f;
		}
		else
		{
		Time.timeScale = 1;
		}
		White.renderer.enabled = false;
		Play.gameObject.SetActive(false);
		Pback.gameObject.SetActive(false);
		isPause = false;
		// A resume within 0.1 s of pausing would otherwise let the pending stop freeze time after
		// play has resumed.
		CancelInvoke("stop");
	}
	void failure()
	{
		Pause.collider.enabled = false;
		Restart.collider.enabled = false;
		Music.collider.enabled = false;
	}
	void unfailure()
	{
		Pause.collider.enabled = true;
		Restart.collider.enabled = true;
		Music.collider.enabled = true;
	}

	void BackDown()
	{
		iTween.ScaleFrom(Back,new Vector3(1.1f,1.1f,1.1f),0.1f);
		iTween.ScaleFrom(Pback,new Vector3(1.1f,1.1f,1.1f),0.1f);
	}
	
	void BackOnClick()
	{
		
		if(sound){
			
			audio.Play();
		}
		SpecialEnemy.isspecialtime = false;
		SpecialEnemy.blue = false;
		SpecialEnemy.red = false;
		SpecialEnemy.Addamount = false;
		// Unity completes the load at the end of the frame, so the lines below still run and reset
		// time and pause first.
		Application.LoadLevel(0);
		Time.timeScale = 1;
		isPause = false;
	}
	void stop()
	{
		Time.timeScale = 0;
	}
	void MusicDown()
	{
		iTween.ScaleFrom(Music.gameObject,new Vector3(1.1f,1.1f,1.1f),0.1f);
	}
	void MusicOnClick()
	{
		// Flips between 1 and -1; Update applies the new state on its next run.
		soundState *= -1;
		PlayerPrefs.SetInt("sound",soundState);
	}
	
	void Button_Share()
	{
	if(sound){
			
			audio.Play();
	}
		// Embeds BackGround.totalscore, which includes the bonuses once the scoreboard coroutine
		// has added them.
		string shareText = "分分钟就" + BackGround.totalscore + "分上下,感觉还是极好的!";
		EasySDK.CallShare(shareText);


	}
}
