/*
 * Runs the play-field background. Start hides the end-of-game UI, subscribes to game events and
 * plays the countdown. Update raises GameEventManager.TriggerGameStart once the countdown stops,
 * shakes the background while L_Bomb.isexplode is set, and shakes it vertically while the player
 * holds the button and isHit is set. The static isover and isHit flags are shared with FireBall
 * and L_Bomb. BC runs a colour sequence, and ischange suppresses the shakes until it ends.
 */
using UnityEngine;
using System.Collections;

public class L_BackGround : MonoBehaviour {
	
	public GameObject ShowScore;
	public GameObject Buttonback;
	public GameObject Buttonrestart;
	public GameObject ScoreBoard;
	public GameObject LifeOver;
	public tk2dTextMesh TotalScore;
	public tk2dSpriteAnimator CountDown;
	public GameObject whitebackground;
	
	/// <summary>
	/// Ensures TriggerGameStart is raised once.
	/// </summary>
	private bool isstart;
	public static bool isover;
	public static bool isHit;
	/// <summary>
	/// True during BossChange; it blocks shakes and position resets.
	/// </summary>
	private bool ischange;
	
	/// <summary>
	/// Rest position, restored after the hit shakes.
	/// </summary>
	private Vector3 BGP;
	
	public GameObject Share;

	// Use this for initialization
	void Start () {
		
		Share.SetActive (false);
		
		// Captured before any shake can move the background.
		BGP = this.transform.localPosition;
		
		isover = false;
		isstart = false;
		
		Buttonback.gameObject.SetActive(false);
		Buttonrestart.gameObject.SetActive(false);
		ScoreBoard.renderer.enabled = false;
		LifeOver.renderer.enabled = false;
		ShowScore.renderer.enabled = false;
		TotalScore.renderer.enabled = false;
		
		// Both handlers are unsubscribed in OnDisable.
		GameEventManager.GameOver += GameOver;
		GameEventManager.GameStart += GameStart;
		
		CountDown.Play("CountDown");
		 
		// The sound coroutine starts only if sound is on when Start runs.
		if(Button.sound && CountDown.IsPlaying("CountDown")){
		StartCoroutine("CountDownSound");
		}
		
		 whitebackground.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	  // Clearing both flags every frame while the player is dead stops all shakes.
	  if(L_GameControl.isdie == true){
		
		L_Bomb.isexplode = false;
		isHit = false;
		  }
		
		if(L_Bomb.isexplode == true && L_Button.isPause == false && ischange == false && L_GameControl.isdie == false){
			iTween.ShakePosition(this.gameObject, new Vector3(0.5f, 0.5f, 0), 0.15f);
		}
		
		if(CountDown.IsPlaying("CountDown") == false && isstart == false){
			GameEventManager.TriggerGameStart();
			this.isstart = true;
			CountDown.renderer.enabled = false;
		}
		
		// A press without a hit snaps the background back to BGP, undoing drift left by
		// ShakePosition; no reset happens during a bomb shake.
		if(Input.GetMouseButton(0) && L_Button.isPause == false && isover == false && L_Bomb.isexplode == false && ischange == false){
			if(isHit == false){
				transform.localPosition = BGP;
		  }
		  if(isHit == true){
			iTween.ShakePosition(this.gameObject, new Vector3(0, 0.4f, 0), 0.15f);
			  }
		}
	}
	
	void OnDisable(){
		GameEventManager.GameOver -= GameOver;
		GameEventManager.GameStart -= GameStart;
		
	}
	
	void GameOver () {
		StartCoroutine("scoreboard");
		isover = true;
		
	}
	
	void GameStart () {
		
	}
	
	 /// <summary>
	 /// Reveals the results in stages at 0, 0.5, 0.6 and 0.7 s.
	 /// </summary>
	 IEnumerator scoreboard () {
		
		if(Button.sound){
		audio.Play();
		}
		// D6 zero-pads, so 1234 shows as "001234" and -1000 as "-001000".
		TotalScore.text = L_Enemy.score.ToString("D6");
		
		Buttonrestart.gameObject.SetActive(true);
		this.whitebackground.renderer.enabled = true;
		ScoreBoard.renderer.enabled = true;
		iTween.ScaleFrom (ScoreBoard, new Vector3(0f, 0f, 0f), 0.5f);
		
		yield return new WaitForSeconds(0.5f);
		LifeOver.renderer.enabled = true;
		iTween.MoveFrom (LifeOver, new Vector3(0f, 6, -3.01f), 0.5f);
		
		yield return new WaitForSeconds(0.1f);
		ShowScore.renderer.enabled = true;
		iTween.ScaleFrom (ShowScore, new Vector3(0f, 0f, 0f), 0.1f);
		
		yield return new WaitForSeconds(0.1f);
		Buttonback.gameObject.SetActive(true);
		iTween.ScaleFrom (Buttonback, new Vector3(0f, 0f, 0f), 0.2f);
			
		TotalScore.renderer.enabled = true;
			
		Share.SetActive (true);
		iTween.ScaleFrom (Share, new Vector3(0f, 0f, 0f), 0.2f);
	}
	
	/// <summary>
	/// Three ticks one second apart on the first animator's AudioSource, then its second
	/// AudioSource at 3 s; sound is checked before each step.
	/// </summary>
	IEnumerator CountDownSound () {
		
		if(Button.sound){
			GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		
		if(Button.sound){
			GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		
		if(Button.sound){
			GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		
		if(Button.sound){
			GetComponentsInChildren<tk2dSpriteAnimator>()[0].GetComponents<AudioSource>()[1].Play();
		}
	}
	
	/// <summary>
	/// Fades to black over 1 s, flashes red three times 0.2 s apart, holds red, then goes to black
	/// and back to white; ischange clears after about 3.6 s.
	/// </summary>
	IEnumerator BossChange () {
		
		iTween.ColorTo(this.gameObject, new Color32(0, 0, 0, 255), 1f);
		
		yield return new WaitForSeconds(1f);
		
		if(Button.sound){
			this.gameObject.GetComponents<AudioSource>()[1].Play();
		}
		iTween.ColorFrom(this.gameObject, new Color32(122, 60, 60, 255), 0.2f);
		
		yield return new WaitForSeconds(0.2f);
		iTween.ColorFrom(this.gameObject, new Color32(122, 60, 60, 255), 0.2f);
		
		yield return new WaitForSeconds(0.2f);
		iTween.ColorFrom(this.gameObject, new Color32(122, 60, 60, 255), 0.2f);
		
		yield return new WaitForSeconds(0.2f);
		iTween.ColorTo(this.gameObject, new Color32(122, 60, 60, 255), 0.2f);
		
		yield return new WaitForSeconds(0.5f);
		iTween.ColorTo(this.gameObject, new Color32(0, 0, 0, 255), 0.5f);
		
		yield return new WaitForSeconds(0.5f);
		iTween.ColorTo(this.gameObject, new Color32(255, 255, 255, 255), 1f);
		
		yield return new WaitForSeconds(1f);
		ischange = false;
	}
	
	/// <summary>
	/// Sets ischange before the coroutine starts, so Update stops shaking on this frame.
	/// </summary>
	public void BC () {
		ischange = true;
		StartCoroutine("BossChange");
	}
}
