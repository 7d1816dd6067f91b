/*
 * Fires pooled bullets toward the cursor while the mouse button is held. Start prepares ten
 * inactive bullets. Update limits shots to one per 0.08 s and the fire sound to one per 0.15 s.
 * Fire aims and animates a dequeued bullet, then returns it to the queue 0.6 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class L_Bullet : MonoBehaviour 
{
	float nextAudio;
	public AudioClip fireAudio;
	
	public Transform BulletPrefab;
	/// <summary>
	/// Each bullet is out for 0.6 s, so at one shot per 0.08 s up to eight are in flight from the
	/// ten pooled.
	/// </summary>
	Queue<Transform> BulletQueue;
	Vector3 startposition;
	Vector3 mouseWP;
	float nextFire=0f;
	Vector3 direction;
	float angle;
	void Start () 
	{			 
		this.audio.clip = fireAudio;
		BulletQueue = new Queue<Transform>(10);
		for(int i=0;i<10;i++)
		{
			Transform bullet = (Transform)Instantiate(BulletPrefab);
			bullet.gameObject.SetActive(false);
			BulletQueue.Enqueue(bullet);
		}
	}
		
	// Update is called once per frame
	void Update () 
	{
		startposition = transform.position;	
		mouseWP = Camera.main.ScreenToWorldPoint(Input.mousePosition);						
		// Fixes the target depth so every bullet travels at z = -3.
		mouseWP.z=-3;		
		if(Input.GetMouseButton(0) && !L_BackGround.isover && (!L_Button.isPause) && L_Gun.isFire && !L_GameControl.isdie &&Time.time>nextFire)
		{	
			if(Time.time>nextAudio)
			{
				nextAudio=Time.time+0.15f;
				if(Button.sound)
					this.audio.Play();	
			}
			nextFire=Time.time+0.08f;				
			StartCoroutine("Fire");				
		}
	}
	
	IEnumerator Fire()
	{				
		direction = mouseWP-startposition ;
		angle = Mathf.Atan2(direction.y ,direction.x)*Mathf.Rad2Deg;			
        Transform bullet = BulletQueue.Dequeue();        
		bullet.renderer.enabled = false;
        // Rotating by the angle minus 90 degrees turns the bullet's local up axis toward the
        // cursor.
        bullet.localEulerAngles=new Vector3(0,0,angle+270);
		bullet.localPosition=startposition ;	
		bullet.gameObject.SetActive(true);
		bullet.localScale=new Vector3(1.88f,0.35f,1);
		
		// Reaches the cursor in 0.3 s, begins shrinking to zero at 0.2 s, and is back in the pool
		// at 0.6 s.
		iTween.MoveTo(bullet.gameObject,mouseWP,0.3f);		

		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(bullet.gameObject,new Vector3(0,0,1),0.2f);	

		yield return new WaitForSeconds(0.4f);			
        BulletQueue.Enqueue(bullet);			
		bullet.gameObject.SetActive(false);					
	}
}
