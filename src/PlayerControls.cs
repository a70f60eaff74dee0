/*
 * Moves the player vertically toward each touch, ignoring touches within 0.1 units of its height.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour {

	Vector3 pos;
	Vector3 newPos;

	GameObject cam;
	
	public float playerSpeed = 16f;

	void Start() {
		
		cam = GameObject.Find( "Main Camera" );
	}

	void Update() {
		
		if( Input.touchCount > 0 ) {

			foreach(Touch t in Input.touches) {

				pos = cam.GetComponent<Camera>().ScreenToWorldPoint( t.position );

				if ( pos.y > transform.position.y + 0.1 || pos.y < transform.position.y - 0.1 ) {

					newPos = transform.position;
					// At 60 fps t is about 0.33, which SmoothStep turns into 0.25, so the ship
					// moves about three quarters of the way to the touch.
					newPos.y = Mathf.SmoothStep( pos.y, transform.position.y, Time.deltaTime * 20 );
					transform.position = newPos;
				}
			}
		}
	}
} 
