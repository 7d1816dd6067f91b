/*
 * Each time it is enabled, slides this panel from y 10 to y 0.4 over 1s with an overshoot,
 * ignoring timeScale so it animates while the game is frozen. The colliders of the four Pay2
 * buttons and the revive yes and no buttons stay off while it is shown, and disabling restores
 * them.
 */
using UnityEngine;

public class PayScene1 : MonoBehaviour {
	public GameObject fuhuoY;
	public GameObject fuhuoN;
	public GameObject Pay2_1;
	public GameObject Pay2_2;
	public GameObject Pay2_3;
	public GameObject Pay2_4;

	void OnEnable(){
		Pay2_1.collider.enabled=false;
		Pay2_2.collider.enabled=false;
		Pay2_3.collider.enabled=false;
		Pay2_4.collider.enabled=false;
		fuhuoY.collider.enabled=false;
		fuhuoN.collider.enabled=false;
		transform.localPosition=new Vector3(0.84f,10f,-5f);
		iTween.MoveTo(gameObject,iTween.Hash("y",0.4f,"time",1f,"easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));
	}
	void OnDisable(){
		iTween.Stop(gameObject);
		Pay2_1.collider.enabled=true;
		Pay2_2.collider.enabled=true;
		Pay2_3.collider.enabled=true;
		Pay2_4.collider.enabled=true;
		fuhuoY.collider.enabled=true;
		fuhuoN.collider.enabled=true;
	}
	void Start () {
	
	}
	

	void Update () {
	
	}
}
