using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public GUIText title;
	public GUIText retry;
	public GUIText menu;

	GameObject guiScore;
	Score score;
	int playerScore;

	void Start() {
	
		//Hide all that GUI
		title.enabled = false;
		retry.enabled = false;
		menu.enabled = false;

		guiScore = GameObject.Find ("gui_score");
		score = guiScore.GetComponent<Score>();
	}

	void OnTriggerEnter2D ( Collider2D other ) {

		//If we hit the enemy, destroy the player, show the menu
		if (other.tag == "Enemy") {

			// Effect is spawned before Death destroys this object, while its position is still
			// valid.
			ParticleEffectHelper.Instance.ExplosionPlayer(gameObject.transform.position);
			Death();
		}
	}

	void Death() {
		
		//Show that GUI
		title.enabled = true;
		retry.enabled = true;
		menu.enabled = true;

		playerScore = score.score;

		// Saved only when strictly beating the stored best; ties leave it unchanged.
		if( playerScore > PlayerPrefs.GetInt("Highscore") ) {
			
			PlayerPrefs.SetInt ("Highscore", playerScore);
		}

		Destroy (gameObject);
	}
}
