/*
 * Rotates the gun toward the pointer each frame using atan2 plus a fixed 227° offset, and sets
 * isFire false while the pointer is in the bottom-right corner (x ≥ 0.9, y < -3).
 */
using UnityEngine;

public class L_Gun : MonoBehaviour {
	private Vector3 direction;
	private float angle;
	public static bool isFire;
	void Start() {
			}

			void Update() {
		if (!L_Button.isPause && !L_BackGround.isover && !L_GameControl.isdie) {
			Vector3 touch=Camera.main.ScreenToWorldPoint(Input.mousePosition);
			direction = touch - transform.localPosition;
			angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg;
			transform.localEulerAngles = new Vector3(0, 0, angle + 227f);
			if(touch.x>=0.9f&&touch.y<-3f){
				isFire=false;
			}
				else{
				isFire=true;
				}
				
		}

				}
		
}
