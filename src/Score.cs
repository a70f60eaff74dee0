/*
 * Holds the shared score that enemies add to and redraws it into this GUIText every frame.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public int score;

	void Update () {
		
		GetComponent<GUIText>().text = score.ToString();
	}
	
	public void AddToScore( int add ) {
		
		score += add;
	}
}
