/*
 * Flips this GUIText between "Volume On" and "Volume Off" on every OnGUI call.
 */
using UnityEngine;

public class VolumeText : MonoBehaviour {

	void OnGUI () {

		if ( GetComponent<GUIText>().text.Equals( "Volume On" ) ) {

			GetComponent<GUIText>().text = "Volume Off";
		}
		else {

			GetComponent<GUIText>().text = "Volume On";
		}
	}
}
