/*
 * Runs the framing of a round. It hides the result screen, plays a countdown animation and fires
 * the game-start event once that animation stops. During play it shakes the background for bomb
 * blasts and hits, and shows the special-time tints from SpecialEnemy's static flags. On the
 * game-over event the scoreboard coroutine adds achievement bonuses to the final score, reveals
 * the result screen in timed steps and stores a new record. Bomb and Enemy set the combo
 * milestones and the bomb and miss flags as statics during play, and GetTarget reads them at the
 * end.
 */
using UnityEngine;
using System.Collections;

public class BackGround : MonoBehaviour {
	
	public GameObject Buttonback;
	public GameObject Buttonrestart;
	public GameObject ScoreBoard;
	public GameObject TimeOver;
	public tk2dTextMesh TotalScore;
	/// <summary>
	/// Holds the final score including bonuses once scoreboard has run; Button's share text reads
	/// it.
	/// </summary>
	public static int totalscore;
	public tk2dSpriteAnimator CountDown;
	public GameObject specialtime;
	public GameObject whitebackground;
	public GameObject redbackground;
	public GameObject bluebackground;
	private bool isstart;
	public static bool isover;
	/// <summary>
	/// The five achievement markers, by index: 0 is 60 combos, 1 is 40, 2 is 20, 3 is no missed
	/// zombie and 4 is no bomb touched. Start and GetTarget use indices 0 to 4, so the array needs
	/// at least five entries.
	/// </summary>
	public GameObject[] Right;
	public static bool Combos20;
	public static bool Combos40;
	public static bool Combos60;
	public static bool TouchBomb;
	public static bool MissZombie;
	public static bool isHit;
	/// <summary>
	/// Resting position captured in Start; a press without a hit snaps the background back here so
	/// shakes leave no lasting offset.
	/// </summary>
	private Vector3 BGP;
	public GameObject Share;
	
	void Start () {
		Share.SetActive(false);
		BGP = transform.localPosition;
		Right[0].renderer.enabled = false;
		Right[1].renderer.enabled = false;
		Right[2].renderer.enabled = false;
		Right[3].renderer.enabled = false;
		Right[4].renderer.enabled = false;
		// Statics outlive a scene reload, so every flag is reset here at the start of each round.
		Combos20 = false;
		Combos40 = false;
		Combos60 = false;
		TouchBomb = false;
		MissZombie = false;
		
		isover = false;
		isstart = false;
		Buttonback.gameObject.SetActive(false);
		Buttonrestart.gameObject.SetActive(false);
		ScoreBoard.renderer.enabled = false;
		TimeOver.renderer.enabled = false;
		TotalScore.renderer.enabled = false;
		
		// Subscribed here and removed in OnDisable, so a reloaded scene does not leave stale
		// handlers on the static events.
		GameEventManager.GameOver += GameOver;
		GameEventManager.GameStart += GameStart;
		CountDown.Play("CountDown");
		// The tick sounds start only if sound is on when Start runs; CountDownSound checks the
		// flag again before each tick.
		if(Button.sound && CountDown.IsPlaying("CountDown"))
		{
			StartCoroutine("CountDownSound");
		}
		redbackground.renderer.enabled = false;
		bluebackground.renderer.enabled = false;
		whitebackground.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		GetCombos();
		if(Bomb.isboom && !Button.isPause)
		{
			iTween.ShakePosition(gameObject,new Vector3(0.5f,0.5f,0),0.15f);
		}
		// isstart makes the start event fire exactly once, on the first frame the countdown
		// animation is no longer playing.
		if(!CountDown.IsPlaying("CountDown") && !isstart)
		{
			
			GameEventManager.TriggerGameStart();
			isstart = true;
			CountDown.renderer.enabled = false;
			
		}
		if(Input.GetMouseButton(0) && !Button.isPause && !isover && !Bomb.isboom)
		{
			if(!isHit)
			{
				transform.localPosition = BGP;
			}
			if(isHit)
			{
			iTween.ShakePosition(gameObject,new Vector3(0,0.4f,0),0.15f);
			}
		}
		// While special time lasts, each tint turns on when its flag is set and stays on; both
		// tints are cleared only once special time ends.
		if(SpecialEnemy.isspecialtime)
		{
			specialtime.renderer.enabled = true;
		}
		else
		{
			specialtime.renderer.enabled = false;
			redbackground.renderer.enabled = false;
			bluebackground.renderer.enabled = false;
		}
		if(SpecialEnemy.blue)
		{
			bluebackground.renderer.enabled = true;
		}
		if(SpecialEnemy.red)
		{
			redbackground.renderer.enabled = true;
		}
		
	}
	void OnDisable()
	{
		GameEventManager.GameOver -= GameOver;
		GameEventManager.GameStart -= GameStart;
	}
	void GameOver()
	{
		StartCoroutine("scoreboard");
		isover = true;
	}
	void GameStart()
	{
		
	}
	IEnumerator scoreboard(){
		
		if(Button.sound){
			
			audio.Play();
		}
		// Starts from the raw play score, before GetTarget adds bonuses.
		totalscore = Enemy.score;
		Buttonrestart.gameObject.SetActive(true);
		whitebackground.renderer.enabled = true;
		ScoreBoard.renderer.enabled = true;
		iTween.ScaleFrom(ScoreBoard,new Vector3(0,0,0),0.5f);
		yield return new WaitForSeconds(0.5f);
		// Bonuses are added after the 0.5 s board animation, before the score text is written
		// below.
		GetTarget();
		TimeOver.renderer.enabled = true;
		iTween.MoveFrom(TimeOver,new Vector3(0,6,-3.01f),0.5f);
		yield return new WaitForSeconds(0.1f);
		Buttonback.gameObject.SetActive(true);
		iTween.ScaleFrom(Buttonback,new Vector3(0,0,0),0.2f);
		// Timerecord was loaded in GameControl.Start; only PlayerPrefs is updated here, not the
		// static field.
		if(totalscore > GameControl.Timerecord)
		{
			PlayerPrefs.SetInt("timerecord",totalscore);
		}
		// D6 zero-pads to six digits, so 4500 shows as "004500".
		TotalScore.text = totalscore.ToString("D6");
		TotalScore.renderer.enabled = true;
		Share.SetActive(true);
		iTween.ScaleFrom(Share,new Vector3(0,0,0),0.2f);

	}
	
	
	void GetCombos()
	{
		// The checks are independent and only ever set flags, so a combo of 45 sets Combos40 and
		// Combos20, and they stay set after Combos resets.
		if(Enemy.Combos>59)Combos60 = true;
		if(Enemy.Combos>39)Combos40 = true;
		if(Enemy.Combos>19)Combos20 = true;
	}
	/// <summary>
	/// Bonuses add up. For example, a peak combo of 45, a bomb touched and no zombie missed gives
	/// 2000 + 5000 + 30000 = 37000 added.
	/// </summary>
	void GetTarget()
	{
		if(Combos20)
		{
			totalscore += 2000;
			Right[2].renderer.enabled = true;
		}
		if(Combos40)
		{
			totalscore += 5000;
			Right[1].renderer.enabled = true;
		}
		if(Combos60)
		{
			totalscore += 10000;
			Right[0].renderer.enabled = true;
		}
		if(!TouchBomb)
		{
			totalscore += 5000;
			Right[4].renderer.enabled = true;
		}
		if(!MissZombie)
		{
			totalscore += 30000;
			Right[3].renderer.enabled = true;
		}
	}
	/// <summary>
	/// Three ticks one second apart from the first AudioSource of the first child animator, then a
	/// final sound from that object's second AudioSource.
	/// </summary>
	IEnumerator CountDownSound()
	{
		if(Button.sound)
		{
		GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		if(Button.sound)
		{
		GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		if(Button.sound)
		{
		GetComponentsInChildren<tk2dSpriteAnimator>()[0].audio.Play();
		}
		yield return new WaitForSeconds(1);
		if(Button.sound)
		{
		GetComponentsInChildren<tk2dSpriteAnimator>()[0].GetComponents<AudioSource>()[1].Play();
		}
	}

}
