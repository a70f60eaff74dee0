/*
 * Pushes a player shot rightward once, destroys it when x leaves -20..20, and on touching an
 * Enemy-tagged collider broadcasts ApplyDamage to it before destroying itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public float speed = 1000f;

	void Start () {
			
		GetComponent<Rigidbody2D>().AddForce( new Vector2( speed, GetComponent<Rigidbody2D>().velocity.y ) );
	}
	
	void Update () {

		if ( gameObject.transform.position.x > 20f || gameObject.transform.position.x < -20f ) {

			Destroy (gameObject);
		}
	}

	void OnTriggerEnter2D( Collider2D other ) {

		if ( other.tag == "Enemy") {

			other.BroadcastMessage( "ApplyDamage", SendMessageOptions.DontRequireReceiver );

			Destroy (gameObject);
		}
	}
}
