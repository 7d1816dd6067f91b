/*
 * Drives the start menu. Click and press handlers slide the menu with iTween, pulse buttons, play
 * click sounds and load scenes 1 or 2. MusicOnClick toggles Button.soundState and saves it in
 * PlayerPrefs. Update applies that state every frame: it mutes or unmutes the audio sources,
 * switches the listener and sets Button.sound, which the click handlers read before playing
 * sounds.
 */
using UnityEngine;


public class Start_Button : MonoBehaviour {

	public GameObject Scamera;

	public tk2dSprite Music;
	public tk2dSprite ButStart;
    public GameObject ButLifeType;
    public GameObject ButTimeType;
	public GameObject ButBack;
    public GameObject Umeng;



	// Use this for initialization
	void Awake () {

		iTween.Init (gameObject);
		


	}

	/// <summary>
	/// Button.soundState is 1 for sound on and -1 for off, and is saved under "sound". With no saved
	/// key, only Button.sound is set here.
	/// </summary>
	void Start () {
		
		if (!PlayerPrefs.HasKey ("sound")) {

				Button.sound =true;
		}
		if (PlayerPrefs.HasKey ("sound")) {
			Button.soundState = PlayerPrefs.GetInt ("sound");
		}
		
	}

	// Update is called once per frame
	void Update () {


			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			}

		
		// Because this runs every frame, a toggle takes effect on the next Update. A soundState
		// other than 1 or -1 changes nothing here.
		if (Button.soundState == 1) {
			Scamera.GetComponent<AudioListener> ().enabled = true;
			Music.spriteId = 0;
			Button.sound = true;
            // Index 1 requires a second AudioSource on this object; with fewer, the indexer
            // throws.
            GetComponents<AudioSource>()[1].mute=false;
          // GameObject.Find searches by name on every frame, so an object named tk2dCamera with an
          // AudioSource must exist in the scene.
          GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = false;
			
		}
		
		if (Button.soundState == -1) {
			Scamera.GetComponent<AudioListener> ().enabled = false;
			Music.spriteId = 1;
			Button.sound = false;
            GetComponents<AudioSource>()[1].mute=true;
           GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute = true;
		}
		


	}


	void StaOnClick(){

		if(Button.sound){
            GetComponents<AudioSource>()[1].Play();
		}

		// Slides this object to x = -7.65 over 0.5 s; BacOnClick slides it back to the origin.
		iTween.MoveTo (gameObject, new Vector3 (-7.65f, 0, 0), 0.5f);

	}
	void StaDown() {

		ButStart.spriteId = 8;

	}
	void StaUp(){
		ButStart.spriteId = 7;
	}
    void BacOnClick()
    {

        if (Button.sound)
        {
            audio.Play();
        }

        iTween.MoveTo(gameObject, new Vector3(0, 0, 0), 0.5f);


    }
    void BacDown()
    {
        iTween.ScaleFrom(ButBack, new Vector3(1.1f, 1.1f, 1.1f), 0.1f);
    }



	void TimOnClick() {

		if (Button.sound) {
            audio.Play();
		}

        // Loads build-settings scene index 1; LifOnClick loads index 2.
        Application.LoadLevel(1);


	}

	void TimDown(){
		iTween.ScaleFrom (ButTimeType, new Vector3 (1.1f, 1.1f, 1.1f), 0.1f);
	}


	
	void LifOnClick() {

		if (Button.sound) {
            audio.Play();
		}

        Application.LoadLevel(2);


	}

	void LifDown(){
        iTween.ScaleFrom(ButLifeType, new Vector3(1.1f, 1.1f, 1.1f), 0.1f);
	}
    void MusicDown()
    {

        iTween.ScaleFrom(Music.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.1f);
    }

     void MusicOnClick(){
       
        // Multiplying by -1 flips 1 to -1 and -1 to 1, while 0 stays 0. The saved value is what
        // Start restores on the next launch.
        Button.soundState = Button.soundState * -1;
       PlayerPrefs.SetInt ("sound", Button.soundState);


     }










    void UmengDown()
    {
        iTween.ScaleFrom(Umeng, new Vector3(1.1f, 1.1f, 1.1f), 0.1f);
    }
    void UmengOnClick()
    { 
        if (Button.sound)
        {
            audio.Play();
        }
        EasySDK.CallFeedBack();
    }


}
