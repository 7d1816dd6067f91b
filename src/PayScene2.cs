/*
 * While enabled, pauses play through L_Button.isPause and a zero timeScale and pops the panel in
 * with an unscaled tween; disabling undoes both.
 */
using UnityEngine;

public class PayScene2 : MonoBehaviour {

	void OnEnable(){
		L_Button.isPause=true;
		Time.timeScale=0;
		transform.localScale=new Vector3(0f,0f,0f);
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(1.258f,1.58f,1f),"time",1f,"easetype",iTween.EaseType.easeOutBack,"ignoretimescale",true));
	}
	void OnDisable(){
		iTween.Stop(gameObject);
		L_Button.isPause=false;
		Time.timeScale=1;
	}
	void Start () {
	
	}
	

	void Update () {
	
	}
}
