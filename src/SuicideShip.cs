/*
 * Moves a fast enemy leftward that dies on the first hit by default, adding 50 points and reusing
 * the enemy-ship explosion.
 */
using UnityEngine;

public class SuicideShip : MonoBehaviour {

	public AudioClip hitSound;
	
	public int health = 1;
	public float speed = 800f;

	GameObject guiScore;
	Score score;
	int extraScore = 50;
	
	void Start () {
		
		GetComponent<Rigidbody2D>().AddForce( new Vector2( -speed, GetComponent<Rigidbody2D>().velocity.y ) );
		
		guiScore = GameObject.Find ("gui_score");
		score = guiScore.GetComponent<Score>();
	}
	
	void Update () {
		
		if( transform.position.x < -15.0f ) {
			
			Destroy (gameObject);
		}
	}
	
	void ApplyDamage() {
		
		health--;
		
		// With health above 1, earlier hits only play hitSound; the last one calls Death.
		if( health <= 0) {
			
			Death();
		}
		else {
			
			GetComponent<AudioSource>().PlayOneShot(hitSound);
		}
	}
	
	void Death() {
		
		score.AddToScore (extraScore);
		ParticleEffectHelper.Instance.ExplosionEnemyShip(gameObject.transform.position);
		Destroy (gameObject);
	}
}
