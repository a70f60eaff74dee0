/*
 * Handles the game-over buttons: Escape quits, and a new first touch on retry or menu plays the
 * button sound and loads the Game or Menu scene.
 */
using UnityEngine;

public class GameNav : MonoBehaviour {

	public GUIText retry;
	public GUIText menu;

	public AudioClip buttonSound;

	void Update () {

		if (Input.GetKey(KeyCode.Escape)) {

			Application.Quit();
		}
		
		if(Input.touchCount>0) {

			Touch touch = Input.GetTouch (0);
			
			if(touch.phase == TouchPhase.Began) {

				// Taps only count while the button's GUIText is enabled, so a hidden button does
				// nothing.
				if( retry.GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) && retry.GetComponent<GUIText>().enabled == true ) {

					PlaySound(buttonSound);

					Application.LoadLevel("Game");
				}
				else if ( menu.GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) && menu.GetComponent<GUIText>().enabled == true ) {

					PlaySound(buttonSound);

					Application.LoadLevel("Menu");
				}
			}
		}
	}

	void PlaySound( AudioClip audioClip ) {

		GetComponent<AudioSource>().clip = audioClip;
		GetComponent<AudioSource>().Play();
	}
}
