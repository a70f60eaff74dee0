/*
 * Moves a shooting enemy leftward, fires enemyBullet on a timer and handles hits like the other
 * enemies: ApplyDamage lowers health, and Death adds 25 points through the Score found on
 * gui_score and plays an explosion.
 */
using UnityEngine;

public class EnemyShip : MonoBehaviour {

	public GameObject enemyBullet;
	public AudioClip hitSound;
	public AudioClip bulletSound;

	public int health = 2;
	public float speed = 300f;
	public float fireRate = 0.75f;

	float counter;
	Vector3 offsetPos = new Vector3(-1f,0f);
	Vector3 newPos;

	GameObject guiScore;
	Score score;
	int extraScore = 25;

	void Start () {

		GetComponent<Rigidbody2D>().AddForce( new Vector2( -speed, GetComponent<Rigidbody2D>().velocity.y ) );

		guiScore = GameObject.Find ("gui_score");
		score = guiScore.GetComponent<Score>();
	}
	
	void Update () {
		
		if( transform.position.x < -15.0f ) {

			Destroy (gameObject);
		}

		counter += Time.deltaTime;
		
		// The period is 1 / fireRate seconds, so the default 0.75 gives one shot about every 1.33
		// seconds, with counter reset after each shot.
		if(counter >= 1.0f / fireRate) {

			newPos = gameObject.transform.position + offsetPos;

			Instantiate(enemyBullet, newPos, Quaternion.Euler(new Vector3(0, 0, 0)));

			GetComponent<AudioSource>().PlayOneShot(bulletSound);

			counter = 0.0f;
		}
	}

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

		score.AddToScore( extraScore );
		ParticleEffectHelper.Instance.ExplosionEnemyShip(gameObject.transform.position);
		Destroy (gameObject);
	}
}
