/*
 * Pools ten bullet transforms. While the mouse is held during play and Gun.isFire is set, it fires
 * one bullet every 0.08 s from this object toward the cursor. The firing sound is limited to one
 * play every 0.15 s. Each shot is a coroutine that takes a bullet from the queue, aims and tweens
 * it to the cursor, shrinks it and returns it to the queue 0.6 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bullet : MonoBehaviour {
	
	public AudioClip fireAudio;
	public Transform BulletPrefab;
	private Queue<Transform> BulletQueue;
	private Vector3 startposition;
	private Vector3 mouseWP;
	private float nextFire;
	private float nextAudio;
	private Vector3 direction;
	private float angle;
	
	void Start () {
		audio.clip = fireAudio;
		// Dequeue on an empty Queue throws InvalidOperationException. At one shot per 0.08 s and
		// 0.6 s out per shot, about eight bullets are busy at once, within the ten pooled.
		BulletQueue = new Queue<Transform>(10);
		for (int i = 0; i < 10; i++)
		{
			Transform Bullet = (Transform)Instantiate(BulletPrefab);
			Bullet.gameObject.SetActive(false);
			BulletQueue.Enqueue(Bullet);
		}
	}
	
	
	void Update () {
		startposition = transform.position;
		mouseWP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Fixes the bullet depth at z = -3 whatever the camera conversion returns.
		mouseWP.z = -3;
		
		if(Input.GetMouseButton(0) && !BackGround.isover && !Button.isPause && Gun.isFire && Time.time > nextFire)
		{
			if(Time.time > nextAudio)
			{
				nextAudio = Time.time + 0.15f;
				if(Button.sound)
				{
					audio.Play();
				}
			}
			nextFire = Time.time + 0.08f;
			StartCoroutine("Fire");

			
		}
		
		
	}
	
	IEnumerator Fire() {
		// Reads the mouseWP and startposition fields set in Update this frame, since the coroutine
		// runs up to its first yield at once.
		direction = mouseWP - startposition;
		angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		
		
		Transform bullet = BulletQueue.Dequeue();
		bullet.renderer.enabled = false;
		// The angle is measured from +x and 270 is added. For example, a cursor straight above
		// gives 90, so the z rotation is 360.
		bullet.localEulerAngles = new Vector3(0,0,angle+270);
		
		
		bullet.localPosition = startposition;
		bullet.gameObject.SetActive(true);
		
		bullet.localScale = new Vector3(1.88f,0.35f,1);
		iTween.MoveTo(bullet.gameObject,mouseWP, 0.3f);
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(bullet.gameObject,new Vector3(0,0,1),0.2f);

		yield return new WaitForSeconds(0.4f);
		// Requeued 0.6 s after firing, after the 0.3 s move and 0.2 s shrink tweens have finished.
		BulletQueue.Enqueue(bullet);
		bullet.gameObject.SetActive(false);
		
	}

}
