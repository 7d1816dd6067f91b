/*
 * Spawner, timer and HUD for a 60-second round, plus the static event hub. Start loads the record,
 * subscribes to the start and over events, starts a one-second countdown after 4 s, and disables
 * itself so Update runs only after the start event. Update refreshes the HUD and raises game over
 * when time reaches zero. It spawns enemy waves from one side every 0.5 to 1 s, or faster and
 * larger during SpecialEnemy.Addamount. It also spawns a special enemy every 8 to 10 s and a bomb
 * every 2 to 4 s, all at y = -6. Game over disables and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour {
	
	public tk2dTextMesh TimerecordText;
	public static int Timerecord;
	public tk2dTextMesh NumCombos;
	public GameObject PicCombos;
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh TimeText;
	public GameObject EnemyPrefab;
	public GameObject SenemyPrefab;
	public GameObject BombPrefab;
	/// <summary>
	/// Enemy and Bomb read it in their Start. With 0 they spawn at x 1 to 4.4 and are pushed left;
	/// with 1 they spawn at -4.4 to -1 and are pushed right. Specials and bombs reuse the latest
	/// wave's value.
	/// </summary>
	public static int direction;
	private Vector3 appearPosition;
	private int amount;
	private int lefttime = 60;
	private float nexttime;
	/// <summary>
	/// Statics outlive a reload; GameStart sets them again for each round.
	/// </summary>
	private static float nextspecialtime;
	private static float nextBombtime;
	
	
	void Start () {
		
		if(!PlayerPrefs.HasKey("timerecord"))
		{
			Timerecord = 0;
		}
		if(PlayerPrefs.HasKey("timerecord"))
		{
			Timerecord = PlayerPrefs.GetInt("timerecord");
			TimerecordText.text = "record:" + Timerecord.ToString();
		}
		NumCombos.renderer.enabled = false;
		PicCombos.SetActive(false);
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver += GameOver;
		// InvokeRepeating also runs while the script is disabled, so the clock counts down from 4
		// s on whether or not the round has started.
		InvokeRepeating("Lefttime",4,1);
		enabled = false;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		NumCombos.text = Enemy.Combos.ToString("D2");
		// The GameOver handler disables and deactivates this object, so the event is raised once.
		if(lefttime <= 0)
		{
			GameEventManager.TriggerGameOver();
		}
		ScoreText.text = Enemy.score.ToString("D6");
		TimeText.text = lefttime.ToString("D2");
		if(Time.time > nexttime)
		{
			direction = Random.Range(0,2);
			if(!SpecialEnemy.Addamount)
			{
				// The integer range excludes its maximum, so a wave has 1 or 2 enemies, or 2 or 3
				// during Addamount.
				amount = Random.Range(1,3);
				nexttime = Time.time + Random.Range(0.5f,1);
			}
			if(SpecialEnemy.Addamount)
			{
				amount = Random.Range(2,4);
				nexttime = Time.time + Random.Range(0.4f,0.5f);
			}
			
			
				if(direction == 0)
			{
				for(int i =0;i<amount;i++)
				{
					appearPosition = new Vector3(Random.Range(1f,4.4f),-6,0);
					Instantiate(EnemyPrefab,appearPosition,Quaternion.identity);
				}
			}
			if(direction == 1)
			{
				for(int j =0;j<amount;j++)
				{
					appearPosition = new Vector3(Random.Range(-4.4f,-1f),-6,0);
					Instantiate(EnemyPrefab,appearPosition,Quaternion.identity);
				}
			}
		}
		if(Time.time > nextspecialtime)
		{
			nextspecialtime = Time.time + Random.Range(8f,10f);
			if(direction == 0)
			{
				appearPosition = new Vector3(Random.Range(1f,4.4f),-6,0);
				Instantiate(SenemyPrefab,appearPosition,Quaternion.identity);
			}
			if(direction == 1)
			{
				appearPosition = new Vector3(Random.Range(-4.4f,-1f),-6,0);
				Instantiate(SenemyPrefab,appearPosition,Quaternion.identity);
			}
		}
		if(Time.time > nextBombtime)
		{
			nextBombtime = Time.time + Random.Range(2f,4f);
			if(direction == 0)
			{
				appearPosition = new Vector3(Random.Range(1f,4.4f),-6,0);
				Instantiate(BombPrefab,appearPosition,Quaternion.identity);
			}
			if(direction == 1)
			{
				appearPosition = new Vector3(Random.Range(-4.4f,-1f),-6,0);
				Instantiate(BombPrefab,appearPosition,Quaternion.identity);
			}
		}
	}
	void Lefttime()
	{
		lefttime--;
		// Keeps the clock at zero so the HUD never shows a negative time.
		if(lefttime < 0)
		{
			lefttime = 0;
		}
	}
	void GameStart()
	{
		// The first special enemy and the first bomb arrive 6 to 8 s after the start.
		nextspecialtime = Time.time + Random.Range(6f,8f);
		nextBombtime = Time.time + Random.Range(6f,8f);
		Enemy.score = 0;
		Enemy.Combos = 0;
		enabled = true;
	}
	void OnDestroy()
	{
		GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -= GameOver;
	}
	void GameOver()
	{
		Bomb.isboom = false;
		this.enabled = false;
		gameObject.SetActive(false);
	}
	IEnumerator ActPicCombos()
	{
		PicCombos.SetActive(true);
		NumCombos.renderer.enabled = true;
		iTween.MoveFrom(PicCombos,iTween.Hash("x",0.3f,"time",0.1f));
		iTween.MoveFrom(NumCombos.gameObject,iTween.Hash("y",4.0f,"time",0.1f));
		yield return new WaitForSeconds(0.1f);
		iTween.FadeTo(PicCombos,0,0.2f);
		iTween.FadeTo(NumCombos.gameObject,0,0.2f);
	}
	/// <summary>
	/// OnEnable runs before Start, and Start's disable unsubscribes again, so combo popups are
	/// handled only while the round is running.
	/// </summary>
	void OnEnable()
	{
		GameEventManager.AddCombos += AddCombos;
	}
	void OnDisable()
	{
		GameEventManager.AddCombos -= AddCombos;
	}
	void AddCombos()
	{
		// Restores position and alpha before the from-tweens, since the previous popup faded both
		// to zero.
		NumCombos.transform.localPosition = new Vector3(1.072622f,2.933534f,-2.2f);
		iTween.FadeTo(PicCombos,1,0);
		iTween.FadeTo(NumCombos.gameObject,1,0);
		PicCombos.transform.localPosition = new Vector3(1.531855f,3.053501f,-2.1f);
		StartCoroutine("ActPicCombos");

	}

}

/// <summary>
/// Static events that outlive scene loads, so subscribers remove their handlers in OnDisable or
/// OnDestroy. Each Trigger method calls its event only when it has handlers.
/// </summary>
public static class GameEventManager
{
	public delegate void GameEvent();
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;
	public static event GameEvent AddCombos;
	public static void TriggerGameStart()
	{
		if(GameStart != null)
		{
			GameStart ();
		}
	}
	
	public static void TriggerGameOver()
	{
		if(GameOver != null)
		{
			GameOver ();
		}
	}
	public static void TriggerAddCombos()
	{
		if(AddCombos != null)
		{
			AddCombos();
		}
	}
}
