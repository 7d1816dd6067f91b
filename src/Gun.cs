/*
 * Each frame, unless the game is paused or over, turns the gun toward the mouse. It also sets the
 * static isFire flag, which is cleared only while the cursor is in the lower-right corner.
 */
using UnityEngine;

public class Gun : MonoBehaviour {

	private Vector3 direction;
	private float angle;
	public static bool isFire;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if(!Button.isPause && !BackGround.isover) {
			direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.localPosition;
			angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.localEulerAngles = new Vector3(0, 0, angle + 230);

            Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Cursor at world x 0.9 and y -4 clears isFire, and x 0.5 sets it.
			if(mousepos.x >= 0.9f && mousepos.y < -3f) {
				isFire = false;
			}
			else {
				isFire = true;
			}
		}
	
	}
}
