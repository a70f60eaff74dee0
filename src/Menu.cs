/*
 * Runs the main menu: Start applies the saved Volume setting to the listener and its label, and
 * Update quits on Escape or reacts to a new first touch on play or volume.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public GUIText play;
	public GUIText volume;

	public AudioClip buttonSound;
	
	void Start() {
		
		// Volume is stored as the string "True" or "False"; any other value, including an unset
		// one, is treated as on and written back as "True".
		string volumeSetting = PlayerPrefs.GetString ("Volume");

		if ( volumeSetting == "True" ) {

			volume.text = "Volume On";
			AudioListener.volume = 1;
		}
		else if ( volumeSetting == "False" ) {

			volume.text = "Volume Off";
			AudioListener.volume = 0;
		}
		else {

			PlayerPrefs.SetString ("Volume", "True");
			volume.text = "Volume On";
			AudioListener.volume = 1;
		}
	}
	
	void Update () {
		
		if (Input.GetKey(KeyCode.Escape)) {
			
			Application.Quit();
		}
		
		if(Input.touchCount>0) {
			
			Touch touch = Input.GetTouch (0);
			
			if(touch.phase == TouchPhase.Began) {
				
				if( play.GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) ) {

					PlaySound(buttonSound);

					Application.LoadLevel("Game");
				}
				else if ( volume.GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) ) {

					// Each tap flips the stored setting, the label and the listener volume
					// together; the button sound plays only when switching to on.
					if( PlayerPrefs.GetString ("Volume") == "True" ) {
						
						volume.text = "Volume Off";
						PlayerPrefs.SetString ("Volume", "False");
						AudioListener.volume = 0;
					}
					else if ( PlayerPrefs.GetString ("Volume") == "False" ) {

						PlaySound(buttonSound);

						volume.text = "Volume On";
						PlayerPrefs.SetString ("Volume", "True");
						AudioListener.volume = 1;
					}
				}
			}
		}
	}

	void PlaySound( AudioClip audioClip ) {
		
		GetComponent<AudioSource>().clip = audioClip;
		GetComponent<AudioSource>().Play();
	}
}
