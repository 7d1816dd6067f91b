/*
 * Launches a special sprite, shown as id 0 or 1, upward. Clicking it while the cursor is over it
 * freezes it, shows its text and hides both after 0.2 s. Id 0 then runs Time.timeScale at 0.5 for
 * 3 s. Id 1 sets Addamount for 5 s. These effects live in static flags that the timed callbacks or
 * the GameOver event reset.
 */
using UnityEngine;

public class SpecialEnemy : MonoBehaviour {

	tk2dSprite senemy;
	public tk2dSprite Text; 
	public static bool isspecialtime;

	public static bool Addamount;

	bool istrigger;
	public static bool blue;
	public static bool red;

	// Use this for initialization
	void Start () {
		GameEventManager.GameOver += GameOver;
		Addamount = false;
		Text.renderer.enabled = false;
		senemy = GetComponent<tk2dSprite>();
		// Integer Random.Range excludes the upper bound, so spriteId is 0 or 1, and the text uses
		// 2 or 3.
		senemy.spriteId = Random.Range(0, 2);
		Text.spriteId = senemy.spriteId + 2;

		if(GameControl.direction == 0) {
			// Direction 0 pushes left and 1 pushes right. Any other value leaves the body
			// unlaunched.
			rigidbody.AddForce(Random.Range(-2.0f, -1.0f), Random.Range(11.0f, 12.5f), 0, ForceMode.VelocityChange);
		}
		if(GameControl.direction == 1) {
			rigidbody.AddForce(Random.Range(1.0f, 2.0f), Random.Range(11.0f, 12.5f), 0, ForceMode.VelocityChange);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.localPosition.y < -6.5f ||
           transform.localPosition.x > 4.5f || transform.localPosition.x < -4.5f) {
			Destroy(gameObject);
		}

		if(istrigger && Input.GetMouseButton(0)) {
			if(!Button.isPause && !BackGround.isover) {
				Text.renderer.enabled = true;
				// Disabling this component stops its own Update, so a held button is handled only
				// once.
				enabled = false;

				rigidbody.isKinematic = true;
				Invoke("disappear", 0.2f);
				isspecialtime = true;
				
				if(senemy.spriteId == 0) {
					if(Button.sound) {
						audio.Play();
					}
					blue = true;
					
				}
				if(senemy.spriteId == 1) {
					if(Button.sound) {
						GetComponents<AudioSource>()[1].Play();
					}
					red = true;
				}
			}
		}

		if(blue) {
			Time.timeScale = 0.5f;
			Invoke("Fblue", 3);
		}

		if(red) {
			Addamount = true;
			Invoke("Fred", 5);		
		}
	}

	void OnMouseEnter() {
		istrigger = true;
	}
	void OnMouseExit() {
		istrigger = false;
	}

	void Fblue() {
		Time.timeScale = 1;
		isspecialtime = false;
		blue = false;
		Destroy(gameObject);
	}

	void Fred() {
		Addamount = false;
		isspecialtime = false;
		red = false;
		Destroy(gameObject);
	}

	void disappear() {
		rigidbody.renderer.enabled = false;
		Text.renderer.enabled = false;
	}

	void OnDestroy() {
		// Unsubscribing keeps the static event from calling this destroyed object.
		GameEventManager.GameOver -= GameOver;
	}

	void GameOver() {
		isspecialtime = false;
		blue = false;
		red = false;

		Time.timeScale = 1;
		Addamount = false;
	}
}
