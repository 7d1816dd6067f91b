using UnityEngine;

public class BackMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// The half-second delay lets Button.sound be settled before it is read.
		Invoke ("open", 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void open(){

			if(Button.sound){
				audio.Play();
				// Index 1 needs at least two AudioSources on this object and its children.
				GetComponentsInChildren<AudioSource>()[1].Play();
			}

	}

}
