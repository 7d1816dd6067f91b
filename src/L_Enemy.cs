/*
 * Drives one flying enemy. On spawn it picks a sprite type and is launched upward and toward the
 * centre, away from the side given by L_GameControl.direction. Every half second it gets an upward
 * kick with a squash tween. While the held pointer is over it, types 1 to 3 die at once, type 0
 * needs three hits at least 0.3s apart, and L_Button.killall kills any enemy. Death spins and
 * lifts the sprite, shows a score popup and smoke, and destroys the All root after 0.7s. Leaving
 * the play area costs the player a life.
 */
using System.Collections;
using UnityEngine;
public class L_Enemy : MonoBehaviour {
	public GameObject All;
	public tk2dSpriteAnimator Smoke;
	public tk2dTextMesh addscore;
	private tk2dSprite enemy;
	/// <summary>
	/// Count of live type-0 enemies. Start caps new ones at two, each death or exit decrements it,
	/// and L_GameControl resets it on GameStart.
	/// </summary>
	public static int number;
	private int enemyID;
	/// <summary>
	/// Score shared by all enemies; L_GameControl displays it, clamps it at zero and resets it on
	/// GameStart.
	/// </summary>
	public static int score = 0;
	/// <summary>
	/// Hits left for a type-0 enemy; other types ignore it.
	/// </summary>
	private int life = 3;
	private bool istrigger;
	private float nexttime;
	private bool isrotation;
	private void Start() {
		kill=false;
		addscore.renderer.enabled=false;
		Smoke.renderer.enabled=false;
		enemy=GetComponent<tk2dSprite>();
		// ran is 0 to 6 because the int Range excludes its maximum, so types 1, 2 and 3 each get 2
		// of 7 chances; a 6 gives type 0 only while fewer than two exist, otherwise type 1.
		int ran = Random.Range (0, 7);
		if (ran == 0 || ran == 1) {
						enemyID = 1;
				}
		if (ran == 2 || ran == 3) {
			enemyID = 2;
				}
		if (ran == 4 || ran == 5) {
			enemyID = 3;
		}
		if (ran == 6) {
			if(number<2){
			enemyID = 0;
            number++;
			}
			else{
				enemyID=1;
			}
				}
		enemy.spriteId=enemyID;
		if(L_GameControl.direction==0){
			rigidbody.AddForce(Random.Range(-2f,-1f),Random.Range(11f,12.5f),0f,ForceMode.VelocityChange);
				}
		if(L_GameControl.direction==1){
			rigidbody.AddForce(Random.Range(1f,2f),Random.Range(11f,12.5f),0f,ForceMode.VelocityChange);
				}
		InvokeRepeating("AddForce",1f,0.5f);
	}
	/// <summary>
	/// Set by Killall so the global killall flag, checked in Update, kills each enemy once.
	/// </summary>
	private bool kill;
	void Killall(){
		kill=true;
		StartCoroutine("ShakeScale");
			if (enemyID == 0) {
			isrotation=true;
			StartCoroutine("Die");
			Invoke("Smoke1",0.2f);
			number--;
			score+=500;
			addscore.transform.localPosition=new Vector3(transform.localPosition.x-1f,transform.localPosition.y+1f,-0.1f);
			addscore.renderer.enabled=true;
			addscore.text="+500!";
			Smoke.transform.localPosition=transform.localPosition;
			Smoke.renderer.enabled=true;
			Smoke.Play("Smoke");
			if(Button.sound){
			GetComponents<AudioSource>()[0].Play();
			}
			// Sprite ids 4 to 7 are the dead frames of types 0 to 3.
			enemy.spriteId=enemyID+4; 
			// Disabling stops Update and fires OnDisable, which takes this enemy out of
			// L_Button.Enemy_n before the delayed destroy.
			enabled=false;
			Destroy(All,0.7f);
						}
		if (enemyID != 0) {
			isrotation=true;
			StartCoroutine("Die");
			Invoke("Smoke1",0.2f);
			Score();
			Addscore();
			addscore.transform.localPosition=new Vector3(transform.localPosition.x-1f,transform.localPosition.y+1f,-0.1f);
			addscore.renderer.enabled=true;
			Smoke.transform.localPosition=transform.localPosition;
			Smoke.renderer.enabled=true;
			Smoke.Play("Smoke");
			if(Button.sound){
			GetComponents<AudioSource>()[0].Play();
			}
			enemy.spriteId+=4; 
			enabled=false;
			Destroy(All,0.7f);
				}
	}
	private void Update() {
		if (L_Button.killall&&!kill) {
				Killall();
				}
		if (isrotation) {
			transform.Rotate(new Vector3(0f,0f,250f*Time.deltaTime));
		}
		// Enemies spawn at y -6, just inside the -6.5 floor. A life is lost only while the player
		// is not already in the dead state.
		if (transform.position.y < -6.5f||transform.position.x>4.5f||transform.position.x<-4.5f) {
			Destroy(All);
			if(!L_GameControl.isdie){
			L_GameControl.Life -= 1;
			}
			if(enemyID==0){
				number--;
			}
				}
		// istrigger is set by OnMouseEnter and OnMouseExit, so the pointer must be held over this
		// collider while play is not paused, over or dead.
		if (istrigger && Input.GetMouseButton(0) && !L_Button.isPause && !L_BackGround.isover&&!L_GameControl.isdie) {
			StartCoroutine("ShakeScale");
			// Type 0 takes +100 per hit and a further +500 on the third (life 3, 2, 1, 0), which
			// adds up to 800.
			if (enemyID == 0 && Time.time > nexttime) {
			nexttime=Time.time+0.3f;
			life --;
				if(Button.sound){
				GetComponents<AudioSource>()[2].Play();
				}
			iTween.ShakePosition(gameObject,new Vector3(0.3f,0.3f,0f),0.2f);
			score+=100;
			addscore.transform.localPosition=new Vector3(transform.localPosition.x-0.5f,transform.localPosition.y+0.5f,-0.1f);
			addscore.renderer.enabled=true;
			addscore.text="+100";
			// Hides the +100 popup again after 0.15s.
			Invoke("Addscore2",0.15f);
				if(life==0){
			isrotation=true;
			StartCoroutine("Die");
			Invoke("Smoke1",0.2f);
			number--;
			score+=500;
			addscore.transform.localPosition=new Vector3(transform.localPosition.x-1f,transform.localPosition.y+1f,-0.1f);
			addscore.renderer.enabled=true;
			addscore.text="+500!";
			Smoke.transform.localPosition=transform.localPosition;
			Smoke.renderer.enabled=true;
			Smoke.Play("Smoke");
			if(Button.sound){
			GetComponents<AudioSource>()[0].Play();
			}
			enemy.spriteId=enemyID+4; 
			enabled=false;
			Destroy(All,0.7f);
				}
						}
			// Other types die on the first frame they are touched, scoring through Score and
			// Addscore.
			if (enemyID != 0) {
				isrotation=true;
			StartCoroutine("Die");
			Invoke("Smoke1",0.2f);
			Score();
			Addscore();
			addscore.transform.localPosition=new Vector3(transform.localPosition.x-1f,transform.localPosition.y+1f,-0.1f);
			addscore.renderer.enabled=true;
			Smoke.transform.localPosition=transform.localPosition;
			Smoke.renderer.enabled=true;
			Smoke.Play("Smoke");
			if(Button.sound){
			GetComponents<AudioSource>()[0].Play();
			}
			enemy.spriteId+=4; 
			enabled=false;
			Destroy(All,0.7f);
				}
				}		
	}
	private void OnMouseEnter() {
		istrigger = true;
	}
	private void OnMouseExit() {
		istrigger = false;
	}
	/// <summary>
	/// Runs every 0.5s from InvokeRepeating, adding 3 units/s of upward velocity until the death
	/// spin begins.
	/// </summary>
	private void AddForce() {
		if (!isrotation) {
			if(Button.sound){
			GetComponents<AudioSource>()[4].Play();
			}
			rigidbody.AddForce(0, 3f, 0, ForceMode.VelocityChange);
			iTween.ScaleFrom(gameObject,new Vector3(.85f,1.1f,1f),0.3f);
			}	
		}
	/// <summary>
	/// Types 0 and 1 give 100, type 2 gives 300 and type 3 gives 200; Addscore shows the same
	/// amounts.
	/// </summary>
	private void Score() {
		switch (enemyID) {
		case 0:
			score += 100;
			break;
		case 1:
			score += 100;
			break;
		case 2:
			score += 300;
			break;
		case 3:
			score += 200;
			break;
		}
	}
	private void Addscore() {
		switch (enemyID) {
		case 0: 
			addscore.text="+100";
			break;
		case 1:
			addscore.text="+100";
			break;
		case 2:
			addscore.text="+300";
			break;
		case 3:
			addscore.text="+200";
			break;
		}
	}
	private void Addscore2() {
		addscore.renderer.enabled=false;
	}
	private void Smoke1() {
		iTween.FadeTo(Smoke.gameObject,0f,0.5f);
	}
	/// <summary>
	/// Flips in from 180°, plays clip 3, then after 0.1s rises 2 to 3 units over 0.6s. Another 0.2s
	/// later it plays clip 1 and shrinks to zero over 0.5s, while the caller's Destroy(All, 0.7f)
	/// removes the object.
	/// </summary>
	IEnumerator Die() {
		if (Button.sound) {
			GetComponents<AudioSource>()[3].Play();
				}
		float high=Random.Range(2f,3f);
		iTween.RotateFrom(gameObject,iTween.Hash("time",0.3f,"rotation",new Vector3(0f,0f,180f),"easeType", iTween.EaseType.linear));
		Vector3 toMove=new Vector3(transform.position.x,transform.position.y+high,transform.position.z);
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(gameObject,toMove,0.6f);	
		yield return new WaitForSeconds(0.2f);
		if (Button.sound) {
			GetComponents<AudioSource>()[1].Play();
				}
		iTween.ScaleTo(gameObject,new Vector3(0f,0f,1f),0.5f);
		yield return new WaitForSeconds(0.35f);
	}
	/// <summary>
	/// Raises L_BackGround.isHit for 0.15s. It starts on every touched frame and on every death.
	/// </summary>
	IEnumerator ShakeScale(){
		L_BackGround.isHit=true;
		yield return new WaitForSeconds(0.15f);
		L_BackGround.isHit=false;		
	}
	/// <summary>
	/// Enemy_n counts the enabled enemies.
	/// </summary>
	private void OnEnable() {
		L_Button.Enemy_n++;
	}
	private void OnDisable() {
		L_Button.Enemy_n--;
	}
	

}
