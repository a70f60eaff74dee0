/*
 * Mutes the listener when Volume is "False" and keeps this object across scene loads.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	string volumeSetting;

	void Awake() {

		volumeSetting = PlayerPrefs.GetString ("Volume");

		if (volumeSetting == "False") {

			AudioListener.volume = 0;
		}

		DontDestroyOnLoad(this.gameObject);
	}
}
