/*
 * Bomb the player must not tap. Start launches it upward to the side given by
 * L_GameControl.direction, and Update spins it and destroys All once it leaves the bounds. A tap
 * costs a life and 1000 score, raises the shared isexplode flag for 0.5 s, and plays a fade before
 * All is destroyed.
 */
using UnityEngine;
using System.Collections;

public class L_Bomb : MonoBehaviour {
	
	public GameObject All;
	private tk2dSprite bomb;
	public tk2dSpriteAnimator BombSpark;
	public tk2dTextMesh ReduceScore;
	
	private bool istrigger = false;
	
	/// <summary>
	/// This bomb's spin; it is set to 0 when the bomb explodes.
	/// </summary>
	private float speed;
	public static bool isexplode = false;
	// Use this for initialization
	void Start () {
		if(Button.sound){
			this.GetComponents<AudioSource>()[1].Play();
		}
		speed = 150f;
		
		ReduceScore.renderer.enabled = false;
		
		bomb = this.GetComponent<tk2dSprite>();
	
		if(L_GameControl.direction == 0){
	    // VelocityChange ignores mass; direction 0 gives x in [-2,-1], direction 1 gives x in
	    // [1,2], and other values give no launch.
	    rigidbody.AddForce(Random.Range(-2f, -1f), Random.Range(11f, 12.5f), 0, ForceMode.VelocityChange);
	}
		if (L_GameControl.direction == 1){
		rigidbody.AddForce(Random.Range(1f, 2f), Random.Range(11f, 12.5f), 0, ForceMode.VelocityChange);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		this.transform.Rotate (new Vector3 (0, 0, speed * Time.deltaTime));
		
		if(this.transform.position.y < -6.5f || this.transform.position.x > 4.5f || this.transform.position.x < -4.5f){
			Destroy(All);
		}
		
		if(istrigger == true && Input.GetMouseButton(0) && L_Button.isPause == false && L_BackGround.isover == false){
			// Disabling stops Update so the tap counts once; the coroutine and the Invoke still
			// run.
			this.enabled = false;
			isexplode = true;
			Invoke ("expiodeClose", 0.5f);
			L_GameControl.Life--;
			StartCoroutine("explode");
		}
	}
	
	void OnMouseEnter(){
		
		istrigger = true;
		
	}
	
	void OnMouseExit(){
		
		istrigger = false;
	}
	
	IEnumerator explode () {
		
		if(Button.sound){
			audio.Play();
			}
		// Places the penalty text up and to the left of the bomb.
		ReduceScore.transform.localPosition = new Vector3(this.transform.localPosition.x - 1f, this.transform.localPosition.y + 0.5f, -0.101f);
		ReduceScore.renderer.enabled = true;
		L_Enemy.score = L_Enemy.score - 1000;
		
				speed = 0;
		rigidbody.isKinematic = true;
		BombSpark.renderer.enabled = false;
		bomb.spriteId = 1;
		yield return new WaitForSeconds(0.1f);
		bomb.spriteId = 4;
		iTween.FadeTo (this.gameObject, 0f, 1f);
		
		yield return new WaitForSeconds(1f);
		Destroy(All);
	}
	
	void expiodeClose (){
		isexplode = false;
	}
}
