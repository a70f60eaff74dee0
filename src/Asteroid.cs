/*
 * Moves an enemy leftward and tracks its hits: Start pushes it left once and finds the shared
 * Score on gui_score, ApplyDamage counts health down, and Death adds 10 points and plays an
 * explosion.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour {

	public AudioClip hitSound;
	public int health = 3;
	public float speed = 400f;

	private GameObject guiScore;
	private Score score;
	private int extraScore = 10;
	
	void Start () {

		GetComponent<Rigidbody2D>().AddForce( new Vector2( -speed, GetComponent<Rigidbody2D>().velocity.y ) );

		guiScore = GameObject.Find ("gui_score");
		score = guiScore.GetComponent<Score>();
	}
	
	void Update () {

		if( transform.position.x < -15.0f ) {

			Destroy ( gameObject );
		}
	}

	/// <summary>
	/// With the default health of 3, the first two hits play hitSound and the third calls Death.
	/// </summary>
	void ApplyDamage() {
		
		health--;
		
		if( health <= 0) {

			Death();
		}
		else {
			
			GetComponent<AudioSource>().PlayOneShot(hitSound);
		}
	}

	void Death() {

		score.AddToScore (extraScore);
		ParticleEffectHelper.Instance.ExplosionAsteroid(gameObject.transform.position);
		Destroy (gameObject);
	}
}
