/*
 * Tappable fireball: Start picks its hit count from L_BossControl.bossstyle and stage, hides its
 * effects and starts one flight coroutine. The flight moves it to an offset from a named anchor
 * object, opens a hit window, stretches and slides it, and then explodes it at the player unless
 * it has already been destroyed. Update lets the player destroy it by holding the mouse button
 * over it, in one hit for style 1 or by draining life for style 2 and up. OnEnable and OnDisable
 * keep L_Button.Fire_n counting live instances.
 */
using UnityEngine;
using System.Collections;

public class FireBall : MonoBehaviour {
	
	public GameObject explode;
	public GameObject screenbroken;
	
	/// <summary>
	/// Set by OnMouseEnter and OnMouseExit; Update counts a hit only while this is true and the
	/// button is held.
	/// </summary>
	private bool istrigger = false;
	/// <summary>
	/// Hits still needed under boss style 2 or higher.
	/// </summary>
	private int life;
	/// <summary>
	/// Time.time before which further hits are ignored: hits land at t, t+0.2 and t+0.4, so life 3
	/// falls within about 0.4 s of holding.
	/// </summary>
	private float nexthit;

	/// <summary>
	/// Static and shared by every instance, so successive style-3 fireballs cycle through paths
	/// fire, fire1, fire2, fire and so on.
	/// </summary>
	public static int nextPath = 0;
	
	// Use this for initialization
	void Start () {
		
		kill = false;
		
		if(L_BossControl.bossstyle == 3){
			
			if(L_BossControl.stage == 3)
				life = 2;
			
			if(L_BossControl.stage == 4)
				life = 3;
			
		}
		
		else{
			life = 3;
		}
		
		// Kept off during the first 0.5 s move, so the fireball can't be hit before it reaches its
		// start point.
		this.gameObject.collider.enabled = false;
		
		explode.SetActive(false);
		screenbroken.SetActive(false);
		
		if(L_BossControl.bossstyle != 3){
			
			StartCoroutine("fire");
			
		}
		
		if(L_BossControl.bossstyle == 3){
				if(nextPath == 0){
					nextPath++;
					StartCoroutine("fire");
				}
				else if(nextPath == 1){
					nextPath++;
					StartCoroutine("fire1");
				}
				else if(nextPath == 2){
					nextPath = 0;
					StartCoroutine("fire2");
				}
			}
	}
	
	/// <summary>
	/// Makes Killall run once, because L_Button.killall can stay true across frames.
	/// </summary>
	bool kill;

	private void Killall(){
		kill = true;

		this.gameObject.collider.enabled = false;
		
		if(Button.sound){
			// Needs at least four AudioSources on this object.
			this.gameObject.GetComponents<AudioSource>()[3].Play();
		}
		
		explode.SetActive(true);
		Destroy (this.gameObject, 0.3f);
	}

	// Update is called once per frame
	void Update () {

		if(L_Button.killall && !kill){
			Killall ();
		}

		if(istrigger == true && Input.GetMouseButton(0) && L_Button.isPause == false && L_BackGround.isover == false && L_GameControl.isdie == false){
			
			// Restarted on every held frame, so L_BackGround.isHit stays set while the player
			// keeps hitting.
			StartCoroutine("b");
			
			if(L_BossControl.bossstyle == 1){
				if(Button.sound){
					this.gameObject.GetComponents<AudioSource>()[3].Play();
					}
				this.gameObject.collider.enabled = false;
				explode.SetActive(true);
				Destroy(this.gameObject ,0.3f);
			}
			
			if(L_BossControl.bossstyle >= 2){
				
				// Throttles life loss so that holding the button does not drain it every frame.
				if(Time.time > nexthit){
					if(Button.sound){
						this.gameObject.GetComponents<AudioSource>()[4].Play();
						}
					life--;
					nexthit = Time.time + 0.2f;
					iTween.ShakePosition(this.gameObject, new Vector3(0.2f, 0.2f, 0), 0.15f);
				}
				
				if(life <= 0){
					this.gameObject.collider.enabled = false;
					if(Button.sound){
						this.gameObject.GetComponents<AudioSource>()[3].Play();
					}
					explode.SetActive(true);
					Destroy(this.gameObject ,0.3f);
				}
			}
		}
	}
	
	/// <summary>
	/// Timeline: 0.5 s move, then a 2 s stretch and slide with the collider on for the first 1.7 s,
	/// then an explosion at 2.5 s.
	/// </summary>
	IEnumerator fire () {
		
		Vector3 fp = GameObject.Find("Flame1P").transform.position;
		
		// fp2 is offset from fp1, not from the anchor.
		Vector3 fp1 = new Vector3(fp.x - 0.785f, fp.y - 1.328f, fp.z);
		Vector3 fp2 = new Vector3(fp1.x + 1.809f, fp1.y - 0.594f, fp1.z);
		
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp1.x, "y", fp1.y, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		this.gameObject.collider.enabled = true;
		
		iTween.ScaleTo(this.gameObject, new Vector3(5f, 1f, 1f), 2f);
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp2.x, "y", fp2.y, "time", 2f, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(1.7f);
		
		// Closes the hit window 0.3 s before impact.
		this.gameObject.collider.enabled = false;
		
		yield return new WaitForSeconds(0.3f);
		
		if(Button.sound){
		audio.Play();
		}
		explode.SetActive(true);
		this.gameObject.collider.enabled = false;
		
		// Costs a life only while the player is not already dead.
		if(!L_GameControl.isdie){
			L_GameControl.Life--;
		}
		
		// L_BackGround shakes while this is set; closeshake clears it at 0.3 s, before the destroy
		// at 0.5 s.
		L_Bomb.isexplode = true;
		
		broken();
		Invoke("closeshake", 0.3f);
		Destroy(this.gameObject ,0.5f);
	}
	
	/// <summary>
	/// Same timeline as fire, anchored on Flame2P with its own offsets.
	/// </summary>
	IEnumerator fire1 () {
		
		Vector3 fp = GameObject.Find("Flame2P").transform.position;
		
		Vector3 fp1 = new Vector3(fp.x - 2.363f, fp.y + 0.031f, fp.z);
		Vector3 fp2 = new Vector3(fp1.x + 0.457f, fp1.y - 1.118f, fp1.z);
		
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp1.x, "y", fp1.y, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		this.gameObject.collider.enabled = true;
		
		iTween.ScaleTo(this.gameObject, new Vector3(5f, 1f, 1f), 2f);
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp2.x, "y", fp2.y, "time", 2f, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(1.7f);
		
		this.gameObject.collider.enabled = false;
		
		yield return new WaitForSeconds(0.3f);
		
		if(Button.sound){
		audio.Play();
		}
		explode.SetActive(true);
		this.gameObject.collider.enabled = false;
		
		if(!L_GameControl.isdie){
			L_GameControl.Life--;
		}
		
		L_Bomb.isexplode = true;
		
		broken();
		Invoke("closeshake", 0.3f);
		Destroy(this.gameObject ,0.5f);
	}
	
	/// <summary>
	/// Same timeline as fire, anchored on Flame3P.
	/// </summary>
	IEnumerator fire2 () {
		
		Vector3 fp = GameObject.Find("Flame3P").transform.position;
		
		Vector3 fp1 = new Vector3(fp.x - 0.567f, fp.y - 1.47f, fp.z);
		Vector3 fp2 = new Vector3(fp1.x - 1.93f, fp1.y + 1.83f, fp1.z);
		
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp1.x, "y", fp1.y, "time", 0.5f, "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		this.gameObject.collider.enabled = true;
		
		iTween.ScaleTo(this.gameObject, new Vector3(5f, 1f, 1f), 2f);
		iTween.MoveTo (this.gameObject, iTween.Hash("x", fp2.x, "y", fp2.y, "time", 2f, "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(1.7f);
		
		this.gameObject.collider.enabled = false;
		
		yield return new WaitForSeconds(0.3f);
		
		if(Button.sound){
		audio.Play();
		}
		explode.SetActive(true);
		this.gameObject.collider.enabled = false;
		
		if(!L_GameControl.isdie){
			L_GameControl.Life--;
		}
		
		L_Bomb.isexplode = true;
		
		broken();
		Invoke("closeshake", 0.3f);
		Destroy(this.gameObject ,0.5f);
	}
	
	void closeshake () {
		L_Bomb.isexplode = false;
	}
	
	void OnMouseEnter(){
		
		istrigger = true;
		
	}
	
	void OnMouseExit(){
		
		istrigger = false;
	}
	
	/// <summary>
	/// Pops the cracked-screen overlay in from zero scale and shakes it.
	/// </summary>
	void broken(){
		screenbroken.SetActive(true);
		
		if(Button.sound){
			this.gameObject.GetComponents<AudioSource>()[2].Play();
		}
		
		iTween.ScaleFrom (screenbroken, new Vector3(0f, 0f, 0f), 0.15f);
		iTween.ShakePosition(screenbroken, new Vector3(0.5f, 0.5f, 0), 0.15f);
	}
	
	/// <summary>
	/// Holds L_BackGround.isHit true for 0.15 s.
	/// </summary>
	IEnumerator b(){
		
		L_BackGround.isHit = true;
		
		yield return new WaitForSeconds(0.15f);
		L_BackGround.isHit = false;
	}
	
	void OnEnable(){
		L_Button.Fire_n++;
	}
	
	void OnDisable(){
		L_Button.Fire_n--;
	}
}
