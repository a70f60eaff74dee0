/*
 * Fires a bullet 1 unit right of the player while any touch is held, at most fireRate times a
 * second.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public GameObject bullet;
	public AudioClip bulletSound;

	public float fireRate = 5.0f;

	Vector3 offsetPos = new Vector3(1f,0f);
	Vector3 newPos;

	float counter;

	void Update () {

		counter += Time.deltaTime;
		
		// The default fireRate of 5 needs more than 0.2 seconds since the last shot.
		if(Input.touchCount > 0 && counter > 1.0f / fireRate) {
			
			newPos = gameObject.transform.position + offsetPos;
			
			Instantiate(bullet, newPos, Quaternion.Euler(new Vector3(0, 0, 0)));

			GetComponent<AudioSource>().PlayOneShot(bulletSound);

			counter = 0.0f;
		}
	}
}
