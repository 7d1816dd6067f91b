/*
 * A bomb launched upward with a random sideways push toward the centre, chosen by
 * GameControl.direction, spinning until it leaves the play area. Pressing while the pointer is
 * over it takes 1000 points, resets the combo, marks TouchBomb for the end-of-round bonus and
 * raises the static isboom for half a second. While isboom is up, BackGround shakes and skips its
 * hit handling.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {
	public GameObject All;
	private tk2dSprite bomb;
	public tk2dSpriteAnimator BombSpark;
	public tk2dTextMesh ReduceScore;
	private bool istrigger;
	private float speed;
	/// <summary>
	/// Cleared by expiodeClose 0.5 s after a blast and by GameControl on game over.
	/// </summary>
	public static bool isboom;
	
	void Start () {
		
		if(Button.sound)
		{
			GetComponents<AudioSource>()[1].Play();
		}
		speed = 150;
		ReduceScore.renderer.enabled = false;
		bomb = GetComponent<tk2dSprite>();
		if(GameControl.direction == 0)
		{
			rigidbody.AddForce(Random.Range(-2f,-1f),Random.Range(11.0f,12.5f),0,ForceMode.VelocityChange);
		}
		if(GameControl.direction == 1)
		{
			rigidbody.AddForce(Random.Range(1f,2f),Random.Range(11.0f,12.5f),0,ForceMode.VelocityChange);
		}

	}
	void Update ()
	{
		transform.Rotate(new Vector3(0,0,speed)*Time.deltaTime);
		// Leaving these bounds (below y -6.5 or beyond x ±4.5) removes the whole bomb object.
		if(transform.position.y <-6.5 || transform.position.x > 4.5 || transform.position.x <-4.5)
		{
			

			Destroy(All);
		}
		
		if(istrigger && Input.GetMouseButton(0) && !Button.isPause && !BackGround.isover)
		{
			// Disabling the script stops Update, so a held press triggers only once; the Invoke
			// and coroutine still run on a disabled MonoBehaviour.
			this.enabled = false;
			isboom = true;
			Enemy.Combos = 0;
			BackGround.TouchBomb = true;
			Invoke("expiodeClose",0.5f);
			StartCoroutine("explode");
			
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
	IEnumerator explode(){
		if(Button.sound)
		{
		audio.Play();
		}
		ReduceScore.transform.localPosition = new Vector3(transform.localPosition.x-1,transform.localPosition.y+0.5f,-0.101f);
		ReduceScore.renderer.enabled = true;
		// The score can go below zero here; Enemy.Update clamps it to zero on any frame where an
		// Enemy runs.
		Enemy.score -= 1000;
		speed = 0;
		rigidbody.isKinematic = true;
		BombSpark.renderer.enabled = false;
		// Switches sprite frames for the blast, then fades over 1 s and destroys the bomb after
		// that second.
		bomb.spriteId = 1;
		yield return new WaitForSeconds(0.1f);
		bomb.spriteId = 4;
		iTween.FadeTo(gameObject,0,1);
		yield return new WaitForSeconds(1);
		Destroy(All);
		}
	void expiodeClose()
	{
		isboom = false;
	}

}
