/*
 * Runs the boss fights. Score thresholds in isbosstime raise bosstime and an odd milestone, and
 * Update then calls bossappear, which sets bosslife, starts appear and advances stage. VSboss
 * drives the current stage each frame: it routes clicks to BeHit, teleports the boss through
 * bossmove after enough hits, swaps bossstyle phases with refilled life, and starts fire
 * coroutines. Hits are counted both in behit, which disappear resets, and in bosslife; when
 * bosslife reaches zero a stage bonus is paid and disappear clears bosstime. ismove stays true
 * during appear and bossmove so no attack starts mid-transition.
 */
using UnityEngine;
using System.Collections;

public class L_BossControl : MonoBehaviour {
	/// <summary>
	/// Cleared at the end of disappear; Update runs the boss logic only while this is true and the
	/// player is alive.
	/// </summary>
	public static bool bosstime = false;
	public tk2dTextMesh Baddscore;
	public tk2dSpriteAnimator boss;
	public GameObject flame,flame1,flame2;
	public GameObject fireball;
	public tk2dSpriteAnimator magic;
	/// <summary>
	/// Incremented once per spawn in bossappear, so it runs 1 to 4 and selects the hit limits,
	/// bonuses and speed used in BeHit and VSboss.
	/// </summary>
	public static int stage;
	/// <summary>
	/// Set per boss in bossappear, refilled on each phase change in VSboss, and lowered by one on
	/// every accepted click in BeHit.
	/// </summary>
	int bosslife;
	bool istrigger;
	bool ismove;
	/// <summary>
	/// Time.time before which clicks are ignored; BeHit pushes it 0.5 s ahead on each accepted hit.
	/// </summary>
	float hitCD = 0f;
	float fireCD = 0f;
	/// <summary>
	/// Advanced twice per boss, once by isbosstime and once by bossappear, so it ends at 8 after
	/// the fourth boss.
	/// </summary>
	int milestone;
	int behit; //bosshit
	/// <summary>
	/// Not reset between bosses, so a phase reached in stage 3 carries into stage 4. Values 1 and 2
	/// show only the main flame, 3 shows all three flames and uses bossfire1.
	/// </summary>
	public static int bossstyle;
	/// <summary>
	/// Set per stage in VSboss (1, 2, 3, 5) and passed to iTween as the movement speed in move.
	/// </summary>
	float speed;
	/// <summary>
	/// Static fields keep their values across scene loads, so score, stage, bossstyle and the
	/// milestone counter are reset here before the intro runs.
	/// </summary>
	void Start () {
		Baddscore.renderer.enabled = false;
		L_Enemy.score = 0;
		milestone = 0;
		stage = 0;
		bossstyle = 0;
		this.gameObject.SetActive(true);
		StartCoroutine("gamestart");
	}
	/// <summary>
	/// Shows the boss tinted black for 3 s and then hands over to disappear, which hides it and
	/// clears bosstime before the first threshold.
	/// </summary>
	IEnumerator gamestart()
	{
		boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(0,0,0,255);
		flame.SetActive(false);
		flame1.SetActive(false);
		flame2.SetActive(false);
		magic.renderer.enabled = false;
		boss.Play("Boss_Normal");
		yield return new WaitForSeconds(3);
		StartCoroutine("disappear");
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the sprite at its parent's origin every frame; placement is done by moving this
		// object in move, bossmove and appear.
		boss.gameObject.transform.localPosition = new Vector3(0,0,0); //Boss定位到（0,0，0）

		isbosstime();
		if(bosstime && !L_GameControl.isdie)
		{
			bossappear();
			VSboss();
		}
	}
	/// <summary>
	/// BeHit only counts clicks while the pointer is over this collider; disabling the collider
	/// during transitions keeps these events from firing.
	/// </summary>
	void OnMouseEnter() 
	{
		istrigger = true;
	}
	void OnMouseExit()
	{
		istrigger = false;
	}
	/// <summary>
	/// Fades the boss out over 2 s, then hides the sprite and flames and zeroes behit so the next
	/// boss starts a fresh hit count. The collider stays off until appear turns it back on.
	/// </summary>
	IEnumerator disappear()
	{
		if(Button.sound)
			this.audio.Play();
		ismove = true;
		this.collider.enabled = false;
		magic.renderer.enabled = true;
		magic.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		iTween.FadeTo (boss.gameObject, 0f, 2f);
		yield return new WaitForSeconds(2f);
		boss.gameObject.SetActive(false);
		magic.renderer.enabled = false;
		flame.SetActive(false);
		flame1.SetActive(false);
		flame2.SetActive(false);
		bosstime = false;
		behit = 0;
	}
	/// <summary>
	/// Uses the second AudioSource, recentres the boss, fades it in over 2 s after a 0.5 s lead,
	/// then shows the flames for the current phase and enables clicks. ismove is cleared 0.2 s
	/// later, so firing resumes only after the entrance.
	/// </summary>
	IEnumerator appear()
	{
		if(Button.sound)
			this.gameObject.GetComponents<AudioSource>()[1].Play();
		ismove = true;
		this.transform.localPosition = new Vector3(0,0,0);
		magic.renderer.enabled = true;
		magic.Play("Appear");
		yield return new WaitForSeconds(0.5f);
		boss.gameObject.SetActive(true);
		iTween.FadeFrom (boss.gameObject, 0f, 2f);
		yield return new WaitForSeconds(2f);
		// bossstyle 0 shows no flame, 1 or 2 shows the main flame, and 3 shows all three; bossmove
		// repeats this rule.
		if(bossstyle > 0&&bossstyle != 3)
		{
			flame.SetActive(true);
		}
		if(bossstyle == 3)
		{
			flame.SetActive(true);
			flame1.SetActive(true);
			flame2.SetActive(true);
		}
		magic.renderer.enabled = false;
		this.collider.enabled = true;
		yield return new WaitForSeconds(0.2f);
		ismove = false;
	}
	/// <summary>
	/// Teleports the boss. It hides the flames, fades out over 1 s, jumps to a random point with x
	/// in [-2, 2] and y in [-2, 2.18], waits 0.5 s, and fades back in. ismove stays true for about
	/// 2.7 s, which blocks new attacks.
	/// </summary>
	IEnumerator bossmove()
	{
		if(Button.sound)
			this.gameObject.GetComponents<AudioSource>()[2].Play();
		ismove = true;
		if(bossstyle > 0&&bossstyle != 3)
		{
			flame.SetActive(false);
		}
		if(bossstyle == 3)
		{
			flame.SetActive(false);
			flame1.SetActive(false);
			flame2.SetActive(false);
		}
		// Clicks cannot land while the boss is fading or invisible.
		this.collider.enabled = false;
		magic.renderer.enabled = true;
		magic.Play("Move");
		iTween.FadeTo (boss.gameObject, 0f, 1f);
		yield return new WaitForSeconds(1f);
		magic.renderer.enabled = false;
		boss.gameObject.SetActive(false);
		float Bx = Random.Range(-2f,2f);
		float By = Random.Range(-2f,2.18f);
		this.transform.localPosition = new Vector3(Bx,By,0); //Boss定位到随机点
		yield return new WaitForSeconds(0.5f);
		boss.gameObject.SetActive(true);
		magic.renderer.enabled = true;
		magic.Play("Move");
		if(Button.sound)
			this.gameObject.GetComponents<AudioSource>()[2].Play();
		iTween.FadeFrom (boss.gameObject, 0f, 0.8f);
		yield return new WaitForSeconds(1f);
		this.collider.enabled = true;
		magic.renderer.enabled = false;
		if(bossstyle > 0&&bossstyle != 3)
		{
			flame.SetActive(true);
		}
		if(bossstyle == 3)
		{
			flame.SetActive(true);
			flame1.SetActive(true);
			flame2.SetActive(true);
		}
		yield return new WaitForSeconds(0.2f);
		ismove = false;
	}
	/// <summary>
	/// Spawns one fireball at the main flame's position midway through a 0.3 s fire animation.
	/// </summary>
	IEnumerator bossfire()
	{
		//boss开始攻击
		boss.Play("Boss_Fire");
		yield return new WaitForSeconds(0.15f);
		Instantiate(fireball,flame.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.15f);
		boss.Play("Boss_Normal");
	}
	/// <summary>
	/// Fires three fireballs 0.3 s apart, from flame, flame1 and flame2 in that order, taking about
	/// 0.9 s in all.
	/// </summary>
	IEnumerator bossfire1()
	{
		//boss开始攻击
		boss.Play("Boss_Fire");
		yield return new WaitForSeconds(0.15f);
		Instantiate(fireball,flame.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.15f);
		boss.Play("Boss_Fire");
		yield return new WaitForSeconds(0.15f);
		Instantiate(fireball,flame1.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.15f);
		boss.Play("Boss_Fire");
		yield return new WaitForSeconds(0.15f);
		Instantiate(fireball,flame2.transform.position,Quaternion.identity);
		yield return new WaitForSeconds(0.15f);
		boss.Play("Boss_Normal");
	}
	//被打事件
	void BeHit()
	{
		if(istrigger &&Input.GetMouseButton(0) && !L_Button.isPause && !L_BackGround.isover && !L_GameControl.isdie && Time.time > hitCD)
		{
			hitCD = Time.time + 0.5f;
			behit ++;
			iTween.ColorFrom(boss.gameObject,new Color32(0,0,0,255),0.2f);
			//第一boss
			if(stage == 1)
			{
				if(behit < 9)
				{
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[5].Play(); //声音
					move();
				}
				// bosslife is tested before the decrement, so a boss with 1 life left pays this
				// bonus and the death bonus on the same click.
				if(behit == 9 && bosslife>0)
				{
					L_Enemy.score += 200;
					Baddscore.text = "+200";
					StartCoroutine("BAscore");
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[3].Play();
					StartCoroutine("b");
					iTween.ShakePosition(boss.gameObject,new Vector3(0.3f,0.3f,0),0.2f);
				}
			}
			//第二boss
			if(stage == 2)
			{
				if(behit < 7)
				{
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[5].Play(); //声音
					move();
				}
				if(behit == 7 && bosslife > 0)
				{
					L_Enemy.score += 300;
					Baddscore.text = "+300";
					StartCoroutine("BAscore");
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[3].Play();
					StartCoroutine("b");
					iTween.ShakePosition(boss.gameObject,new Vector3(0.3f,0.3f,0),0.2f);
				}
			}
			//第三boss
			if(stage == 3)
			{
				if(behit < 5)
				{
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[5].Play(); //声音
					move();
				}
				if(behit == 5 && bosslife > 0)
				{
					L_Enemy.score += 500;
					Baddscore.text = "+500";
					StartCoroutine("BAscore");
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[3].Play();
					StartCoroutine("b");
					iTween.ShakePosition(boss.gameObject,new Vector3(0.3f,0.3f,0),0.2f);
				}
			}
			//第四boss
			if(stage == 4)
			{
				if(behit < 3)
				{
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[5].Play(); //声音
					move();
				}
				if(behit == 3 && bosslife > 0)
				{
					L_Enemy.score += 1000;
					Baddscore.text = "+1000";
					StartCoroutine("BAscore");
					if(Button.sound)
						this.gameObject.GetComponents<AudioSource>()[3].Play();
					StartCoroutine("b");
					iTween.ShakePosition(boss.gameObject,new Vector3(0.3f,0.3f,0),0.2f);
				}
			}
			// Runs for every accepted click, including the one at the limit and the one that
			// triggers a teleport.
			bosslife --;
			//boss死亡
			if(bosslife <= 0)
			{
				//第一boss
				if(stage == 1)
				{
					L_Enemy.score += 5000;
					Baddscore.text = "+5000";
					StartCoroutine("BAscore");
				}
				if(stage == 2)
				{
					L_Enemy.score += 8000;
					Baddscore.text = "+8000";
					StartCoroutine("BAscore");
				}
				if(stage == 3)
				{
					L_Enemy.score += 10000;
					Baddscore.text = "+10000";
					StartCoroutine("BAscore");
				}
				if(stage == 4)
				{
					L_Enemy.score += 50000;
					Baddscore.text = "+50000";
					StartCoroutine("BAscore");
				}
				// disappear clears bosstime, so VSboss stops running until the next threshold.
				StartCoroutine("disappear");
			}
		}
	}
	//是否是bosstime
	void isbosstime()
	{
		// Each threshold only fires when milestone is even; milestone odd means a boss is pending
		// spawn in bossappear, and milestone even past the threshold waits for the next one.
		// Example: score 15000 with milestone 0 sets bosstime and milestone to 1.
		if(L_Enemy.score >= 15000&&milestone == 0)
		{
			bosstime = true;
			milestone ++;
		}
		
		// Thresholds rise to 40800, 70900 and 106900; once milestone reaches 8 none of them match
		// again.
		if(L_Enemy.score >= 40800&&milestone == 2)
		{
			bosstime = true;
			milestone ++;
		}
		if(L_Enemy.score >= 70900&&milestone == 4)
		{
			bosstime = true;
			milestone ++;
		}
		if(L_Enemy.score >= 106900&&milestone == 6)
		{
			bosstime = true;
			milestone ++;
		}
	}	
	//boss生成
	void bossappear()
	{
		//第一次boss
		if(milestone == 1)
		{
			bosslife = 23;
			StartCoroutine("appear");
			stage ++;
			milestone ++;
		}
		//第二次boss
		if(milestone == 3)
		{
			bosslife = 27;
			StartCoroutine("appear");
			stage ++;
			milestone ++;
		}
		//第三次boss
		if(milestone == 5)
		{
			bosslife = 33;
			StartCoroutine("appear");
			stage ++;
			milestone ++;
		}
		//第四次boss
		if(milestone == 7)
		{
			// The final boss starts with its collider off; Bcollider1 re-enables it with all three
			// flames 2 s later.
			bosslife = 79;
			StartCoroutine("appear");
			GameObject.Find("BackGround").GetComponent<L_BackGround>().BC();
			this.collider.enabled = false;
			Invoke("Bcollider1",2f);
			stage ++;
			milestone ++;
		}
	}
	//boss
	void VSboss()
	{
		//第一boss
		if(stage == 1)
		{
			speed = 1f;	//boss移动速度
			boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,255,255,255);
			BeHit();
			// Stage 1 cycle: clicks 1 to 8 slide the boss, click 9 pays +200, and click 10
			// teleports it and resets behit to 0.
			if(behit >= 10&& bosslife > 0)
			{
				behit = 0;
				//boss移动
				StartCoroutine("bossmove");
			}
			// Phase change: when life falls to 3 (from 23 after 20 hits), bossstyle becomes 1 and
			// life refills to 29. The background BC call runs, and clicks stay off for 2 s until
			// Bcollider.
			if(bosslife <= 3&&bossstyle == 0)
			{
				if(Button.sound)
					this.gameObject.GetComponents<AudioSource>()[4].Play();  //change_style
				bossstyle ++;
				bosslife = 29;
				GameObject.Find("BackGround").GetComponent<L_BackGround>().BC();
				this.collider.enabled = false;
				Invoke("Bcollider",2f);
			}
			if(bossstyle == 1)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,94,94,255);
				// !ismove stops attacks from starting during appear or bossmove; fireCD spaces
				// them 3 s apart.
				if(Time.time > fireCD && !ismove)
				{
					fireCD = Time.time + 3;
					StartCoroutine("bossfire");
				}
			}
		}
		//第二boss
		if(stage == 2)
		{
			speed = 2f;	//boss移动速度
			BeHit();
			if(bossstyle == 1)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,94,94,255);
				if(Time.time > fireCD && !ismove)
				{
					fireCD = Time.time + 3;
					StartCoroutine("bossfire");
				}
			}
			// With a limit of 7 in BeHit, the eighth click teleports the boss.
			if(behit >= 8&& bosslife > 0)
			{
				behit = 0;
				//boss移动
				StartCoroutine("bossmove");
			}
			if(bosslife <= 3&&bossstyle == 1)
			{
				if(Button.sound)
					this.gameObject.GetComponents<AudioSource>()[4].Play();  //change_style
				bossstyle ++;
				bosslife = 39;
				GameObject.Find("BackGround").GetComponent<L_BackGround>().BC();
				this.collider.enabled = false;
				Invoke("Bcollider",2f);
			}
			if(bossstyle == 2)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,51,51,255);
				if(Time.time > fireCD && !ismove)
				{
					// Phase 2 fires more often, every 2.5 s.
					fireCD = Time.time + 2.5f;
					StartCoroutine("bossfire");
				}
			}
		}
		//第三boss
		if(stage == 3)
		{
			speed = 3f;	//boss移动速度
			BeHit();
			if(bossstyle == 2)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,51,51,255);
				if(Time.time > fireCD && !ismove)
				{
					fireCD = Time.time + 2.5f;
					StartCoroutine("bossfire");
				}
			}
			if(behit >= 6&& bosslife > 0)
			{
				behit = 0;
				//boss移动
				StartCoroutine("bossmove");
			}
			if(bosslife <= 3 && bossstyle == 2)
			{
				if(Button.sound)
					this.gameObject.GetComponents<AudioSource>()[4].Play();  //change_style
				bossstyle ++;
				bosslife = 47;
				GameObject.Find("BackGround").GetComponent<L_BackGround>().BC();
				this.collider.enabled = false;
				// Phase 3 shows all three flames, so the three-flame Bcollider1 re-enables the
				// collider.
				Invoke("Bcollider1",2f);
			}
			if(bossstyle == 3)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,0,0,255);
				if(Time.time > fireCD && !ismove)
				{
					fireCD = Time.time + 3;
					// Phase 3 uses the three-fireball volley.
					StartCoroutine("bossfire1");
				}
			}
		}
		//第四boss
		if(stage == 4)
		{
			speed = 5f;	//boss移动速度
			BeHit();
			// The fourth boss has no phase change of its own; it fires only if stage 3 already
			// raised bossstyle to 3.
			if(bossstyle == 3)
			{
				boss.gameObject.GetComponent<tk2dSprite>().color = new Color32(255,0,0,255);
				if(Time.time > fireCD && !ismove)
				{
					fireCD = Time.time + 3;
					StartCoroutine("bossfire1");
				}
			}
			if(behit >= 4&& bosslife > 0)
			{
				behit = 0;
				//boss移动
				StartCoroutine("bossmove");
			}
		}
	}
	/// <summary>
	/// Invoke target for phase changes that show a single flame.
	/// </summary>
	void Bcollider()
	{
		this.collider.enabled = true;
		flame.SetActive(true);
	}
	void Bcollider1()
	{
		this.collider.enabled = true;
		flame.SetActive(true);
		flame1.SetActive(true);
		flame2.SetActive(true);
	}
	/// <summary>
	/// Picks a target in the same box as bossmove and glides there at the stage's speed instead of
	/// teleporting.
	/// </summary>
	void move()
	{
		float BX = Random.Range(-2f,2f);
		float BY = Random.Range(-2f,2.18f);
		iTween.MoveTo(gameObject,iTween.Hash("x",BX,"y",BY,"speed",speed));
	}
	/// <summary>
	/// Raises L_BackGround.isHit for 0.15 s around a bonus hit.
	/// </summary>
	IEnumerator b()
	{
		L_BackGround.isHit = true;
		yield return new WaitForSeconds(0.15f);
		L_BackGround.isHit = false;
	}
	/// <summary>
	/// Places the bonus text at a fixed offset from this object, which holds the boss position, and
	/// shows it for 0.7 s.
	/// </summary>
	IEnumerator BAscore()
	{
		Vector3 bp = this.transform.localPosition;
		//生成在Boss上
		Baddscore.transform.localPosition = new Vector3(bp.x+0.7288f,bp.y+1.1018f,bp.z-0.11f);
		Baddscore.renderer.enabled = true;
		yield return new WaitForSeconds(0.7f);
		Baddscore.renderer.enabled = false;
	}
}
