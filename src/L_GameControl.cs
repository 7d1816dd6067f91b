/*
 * Runs one round. Every 0.6 to 1s it spawns a wave of one or two enemies from a random side, and
 * every 4 to 6s a bomb; it also tracks the three lives shown by Die1 to Die3 and saves the best
 * score. It starts disabled until the GameStart event resets lives, score and the type-0 count,
 * and GameOver disables and hides it. When Life reaches zero, the revive panel fuhuo appears and
 * isdie stops spawning, aiming and enemy touches. If L_Button.isfuhuo is then set, lives refill
 * and isdie clears two seconds later, during a countdown.
 */
using UnityEngine;
using System.Collections;

public class L_GameControl : MonoBehaviour {
	public GameObject fuhuo;
	public tk2dSpriteAnimator CD2;
	public tk2dTextMesh recordtext;
	private int record;
	public GameObject Die1;
	public GameObject Die2;
	public GameObject Die3;
	public tk2dTextMesh ScoreText;
	public GameObject EnemyPrefab;
	public GameObject BombPrefab;
	/// <summary>
	/// Side of the latest wave, read by each new L_Enemy in Start for its sideways push; bombs
	/// spawn on the same side.
	/// </summary>
	public static int direction;
	private Vector3 appearPosition;
	private int amount;
	private float nexttime;
	private static float nextBombtime;
	public static bool isdie;
	private bool isdone;
	public static int Life = 3;
	private void Start() {
		if (!PlayerPrefs.HasKey("record")){
			record=0;
		}
		if(PlayerPrefs.HasKey("record")){
			record=PlayerPrefs.GetInt("record");
			recordtext.text="record:"+record.ToString();
				}
		Life = 3;
		isdone=false;
		CD2.renderer.enabled=false;
		isdie = false;
		fuhuo.SetActive(false);
		Die1.renderer.enabled=true;
		Die2.renderer.enabled=true;
		Die3.renderer.enabled=true;
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver += GameOver;
			// Remains disabled until GameStart; both event subscriptions are removed in OnDestroy.
			enabled = false;
		}
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// record keeps the value loaded in Start, and a higher score is written to PlayerPrefs.
		if(L_Enemy.score>record){
			PlayerPrefs.SetInt("record",L_Enemy.score);
		}
		if (L_Enemy.score < 0) {
			L_Enemy.score=0;
		}
		if(!CD2.IsPlaying("CD2")){
			CD2.renderer.enabled=false;
		}
		// Each lost life hides one marker: Life 2 hides Die3, Life 1 hides Die2 and Life 0 hides
		// Die1.
		if(Life==2){
			Die3.renderer.enabled=false;
		}
		if(Life==1){
			Die2.renderer.enabled=false;
		}
		if(Life <= 0){
			// isdone makes the sound and the panel pop-in happen once per death, even though this
			// branch runs every frame.
			if(!isdone){
				if(Button.sound){
			gameObject.GetComponents<AudioSource>()[2].Play();
				}
				isdone=true;
				fuhuo.SetActive(true);
				iTween.ScaleFrom(fuhuo,new Vector3(0f,0f,1f),1f);
			}
			isdie=true;
			Die1.renderer.enabled=false;
			// Revive refills Life and the markers, plays the CD2 countdown and keeps isdie true
			// for two more seconds through the DIE call.
			if(L_Button.isfuhuo){
				CD2.renderer.enabled=true;
				StartCoroutine("CD2Sound");
				CD2.Play("CD2");
				Life=3;
				isdone=false;
				Die1.renderer.enabled=true;
				Die2.renderer.enabled=true;
				Die3.renderer.enabled=true;
				fuhuo.SetActive(false);
				Invoke("DIE",2);
				L_Button.isfuhuo=false;
				}
				}
		// D6 pads to six digits, so a score of 1200 shows as 001200.
		ScoreText.text = L_Enemy.score.ToString("D6");
		if (Time.time > nexttime&&!isdie&&!L_BossControl.bosstime) {
			direction = Random.Range(0, 2);
			// The int Range excludes 3, so a wave has one or two enemies.
			amount=Random.Range(1,3);
			nexttime =Time.time+Random.Range(0.6f,1f);
			if (direction == 0) {
				for(int i=0;i<amount;i++){
					
					appearPosition = new Vector3(Random.Range(1f,4.4f),-6f,0f);
					Instantiate(EnemyPrefab,appearPosition,Quaternion.identity);
				}
					}
			if (direction == 1) {
				for(int i=0;i<amount;i++){
					
					appearPosition = new Vector3(Random.Range(-4.4f,-1f),-6f,0f);
					Instantiate(EnemyPrefab,appearPosition,Quaternion.identity);
				}
					}
		}
		if (Time.time > nextBombtime&&!isdie) {
			nextBombtime = Time.time+Random.Range(4f,6f);
			if (direction == 0) {
					appearPosition = new Vector3(Random.Range(1f,4.4f),-6f,0f);
				Instantiate(BombPrefab,appearPosition,Quaternion.identity);
					}
			if (direction == 1) {
					appearPosition = new Vector3(Random.Range(-4.4f,-1f),-6f,0f);
				Instantiate(BombPrefab,appearPosition,Quaternion.identity);
				}
			
		}
	}
	private void GameStart() {
		nextBombtime=Time.time+Random.Range(6f,8f);
		Life = 3;
        L_Enemy.score = 0;
        L_Enemy.number = 0;
        enabled = true;
    }
    private void OnDestroy() {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
    }
    private void GameOver() {
		fuhuo.SetActive(false);
        L_Bomb.isexplode = false;
		enabled = false;
		gameObject.SetActive(false);
    }
	private void DIE(){
		isdie=false;
	}
		/// <summary>
		/// Plays the default clip twice, one second apart, and then clip 1, each only when sound is
		/// on.
		/// </summary>
		IEnumerator CD2Sound(){
		if(Button.sound){
			audio.Play();
		}
		yield return new WaitForSeconds(1f);
		if(Button.sound){
			audio.Play();
		}
		yield return new WaitForSeconds(1f);
			if(Button.sound){
			GetComponents<AudioSource>()[1].Play();
			}

	}

}
