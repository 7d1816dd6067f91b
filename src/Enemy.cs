/*
 * A zombie launched like a bomb that hops up every 0.5 s after the first second while alive. Its
 * kind is random: ids 1, 2 and 3 each have a 2/7 chance and id 0 has 1/7. Ids 1 to 3 die on the
 * first press, scoring 100, 200 or 300. Id 0 takes five hits, counting at most one every 0.3 s,
 * each worth 100, and the fifth also adds 1000. Hits and kills raise the static Combos and fire
 * AddCombos. An enemy that escapes resets Combos and sets MissZombie for the end-of-round bonus.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	public GameObject EnemyPrefab;
	private tk2dSprite enemy;
	public static int score;
	public static int Combos;
	private int enemyID;
	private bool istrigger;
	public tk2dSpriteAnimator Smoke;
	public tk2dTextMesh addscore;
	private float nexttime;
	private bool isDie;
	/// <summary>
	/// Number of accepted hits an id-0 enemy survives before dying.
	/// </summary>
	private int life = 5;
	
	void Start () {
		addscore.renderer.enabled = false;
		Smoke.renderer.enabled = false;
		enemy = GetComponent<tk2dSprite>();
		// The integer Random.Range excludes its maximum, giving 0 to 6.
		int kind = Random.Range(0,7);
		if(kind == 0 || kind == 1)
		{
			enemyID = 1;
		}
		if(kind == 2 || kind == 3)
		{
			enemyID = 2;
		}
		if(kind == 4 || kind == 5)
		{
			enemyID = 3;
		}
		if(kind == 6)
		{
			enemyID = 0;
		}
		enemy.spriteId = enemyID;
		if(GameControl.direction == 0)
		{
			rigidbody.AddForce(Random.Range(-2f,-1f),Random.Range(11.0f,12.5f),0,ForceMode.VelocityChange);
		}
		if(GameControl.direction == 1)
		{
			rigidbody.AddForce(Random.Range(1f,2f),Random.Range(11.0f,12.5f),0,ForceMode.VelocityChange);
		}
		InvokeRepeating("AddForce",1,0.5f);
	}
	void Update ()
	{
		// Clamps the score after a bomb penalty has pushed it below zero.
		if(score <0)
		{
			score = 0;
		}
		// Destroy is deferred to the end of the frame, so an enemy that drops out of bounds resets
		// the combo here once.
		if(transform.position.y<-6.5 || transform.position.x>4.5 || transform.position.x < -4.5)
		{
			Destroy(EnemyPrefab);
			Combos = 0;
			BackGround.MissZombie = true;
		}
		if(istrigger && Input.GetMouseButton(0)&& !Button.isPause && !BackGround.isover)
		{
			// A new b starts on every pressed frame, so isHit stays true until 0.15 s after the
			// last pressed frame.
			StartCoroutine("b");
			if(enemyID == 0 && Time.time > nexttime)
			{
				nexttime = Time.time + 0.3f;
				Combos++;
				if(Button.sound){
					GetComponents<AudioSource>()[2].Play();
				}
				GameEventManager.TriggerAddCombos();
				// On the fifth accepted hit life reaches 0. The enemy then yields 5 × 100 + 1000 =
				// 1500 points and six combo steps.
				life--;
				iTween.ShakePosition(gameObject,new Vector3(0.3f,0.3f,0),0.2f);
				score += 100;
				addscore.transform.localPosition = new Vector3(transform.localPosition.x-0.5f,transform.localPosition.y+0.5f,-0.1f);
				addscore.renderer.enabled = true;
				addscore.text = "+100";
				Invoke("a",0.15f);
				if(life == 0)
				{
				StartCoroutine("Die");
				Invoke("c",0.2f);
				isDie = true;
				Combos ++;
				GameEventManager.TriggerAddCombos();
				score += 1000;
				addscore.transform.localPosition = new Vector3(transform.localPosition.x-1,transform.localPosition.y+1,-0.1f);
				addscore.renderer.enabled = true;
				addscore.text = "+1000!";
				Smoke.transform.localPosition = transform.localPosition;
				Smoke.renderer.enabled = true;
				Smoke.Play("Smoke");
				if(Button.sound){
					GetComponents<AudioSource>()[0].Play();
				}
				// The kind's sprite id is shifted by four to switch to its hit look.
				enemy.spriteId+=4;
				// Disabling stops further scoring. The 0.7 s destroy delay lets the Die coroutine
				// play its roughly 0.65 s of steps.
				this.enabled = false;
				Destroy(EnemyPrefab,0.7f);
					
				}
			}
			// Ordinary kinds skip the hit counter and die on the first press.
			if(enemyID != 0)
			{
			StartCoroutine("Die");
			Invoke("c",0.2f);
			isDie = true;
			Combos ++;
			GameEventManager.TriggerAddCombos();
			Score();
			Addscore();
			addscore.transform.localPosition = new Vector3(transform.localPosition.x-1,transform.localPosition.y+1,-0.1f);
			addscore.renderer.enabled = true;
			Smoke.transform.localPosition = transform.localPosition;
			Smoke.renderer.enabled = true;
			Smoke.Play("Smoke");
			if(Button.sound){
				GetComponents<AudioSource>()[0].Play();
			}
			enemy.spriteId+=4;
			this.enabled = false;
			Destroy(EnemyPrefab,0.7f);
			}
		}
	}
	void OnMouseEnter()
	{
		istrigger = true;
	}
	void OnMouseExit()
	{	
		istrigger = false;
	}
	void AddForce()
	{
		// InvokeRepeating keeps calling after the script is disabled, so isDie is what stops the
		// hops once the enemy is dying.
		if(!isDie)
		{
			if(Button.sound){
				GetComponents<AudioSource>()[4].Play();
			}
			rigidbody.AddForce(0,3,0,ForceMode.VelocityChange);
			iTween.ScaleFrom(this.gameObject,new Vector3(0.85f,1.1f,1),0.3f);
		}
	}
	/// <summary>
	/// Score and Addscore must stay in step, so the points added match the text shown.
	/// </summary>
	void Score()
	{
		switch(enemyID)
		{
		case 0:score+=100;break;
		case 1:score+=100;break;
		case 2:score+=200;break;
		case 3:score+=300;break;
		}

	}
	void Addscore()
	{
		switch(enemyID)
		{
		case 0:addscore.text = "+100";break;
		case 1:addscore.text = "+100";break;
		case 2:addscore.text = "+200";break;
		case 3:addscore.text = "+300";break;
		}	
	}
	void a()
	{
		addscore.renderer.enabled = false;
	}
	void c()
	{
		iTween.FadeTo(Smoke.gameObject,0,0.5f);
	}
	/// <summary>
	/// Raises BackGround.isHit for 0.15 s so the background plays its hit shake.
	/// </summary>
	IEnumerator b(){
		BackGround.isHit = true;
		yield return new WaitForSeconds(0.15f);
		BackGround.isHit = false;
	}
	IEnumerator Die(){
		if(Button.sound){
			GetComponents<AudioSource>()[3].Play();
		}
		float high = Random.Range(2f,3f);
		iTween.RotateFrom(gameObject,iTween.Hash("time",0.3f,"rotation",new Vector3(0,0,180),"easeType",iTween.EaseType.linear));
		Vector3 target = new Vector3(transform.position.x,transform.position.y+high,transform.position.z);
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(gameObject,target,0.6f);
		yield return new WaitForSeconds(0.2f);
		if(Button.sound){
			GetComponents<AudioSource>()[1].Play();
		}
		iTween.ScaleTo(gameObject,new Vector3(0,0,1),0.5f);
		yield return new WaitForSeconds(0.35f);
	}

}
