/*
 * Shows the saved Highscore as "BEST: n", or 0 when none is stored.
 */
using UnityEngine;

public class Highscore : MonoBehaviour {

	int highscore;

	void Awake() {

		highscore = PlayerPrefs.GetInt ("Highscore");
		GetComponent<GUIText>().text = "BEST: " + highscore.ToString();
	}
}
