/*
 * Every 2.5 seconds spawns one enemy at this object's x and a random height between minSpawnHeight
 * and maxSpawnHeight.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject asteroid;
	public GameObject suicideShip;
	public GameObject enemyShip;

	public float maxSpawnHeight = 5.6f;
	public float minSpawnHeight = -5.6f;
	float spawnRate = 2.5f;
	float counter;
	int randomChoice;
	Vector3 pos;

	void Update () {
		
		counter += Time.deltaTime;

		if(counter >= spawnRate) {

			// Random.Range with int arguments excludes the upper bound, so this picks 1..10: 1-5
			// asteroid (50%), 6-9 enemy ship (40%), 10 suicide ship (10%).
			randomChoice = Random.Range(1, 11);

			SpawnEnemy(randomChoice);

			counter = 0.0f;
		}
	}

	void SpawnEnemy( int randomChoice ) {

		pos = new Vector3(gameObject.transform.position.x , Random.Range (minSpawnHeight , maxSpawnHeight));

		if( randomChoice >= 1 && randomChoice <= 5 ) {

			Instantiate(asteroid, pos, Quaternion.Euler(new Vector3(0, 0, 0)));
		}
		else if ( randomChoice >= 6 && randomChoice <= 9 ) {

			Instantiate(enemyShip, pos, Quaternion.Euler(new Vector3(0, 0, 0)));
		}
		else if ( randomChoice == 10 ) {

			Instantiate(suicideShip, pos, Quaternion.Euler(new Vector3(0, 0, 0)));
		}
	}
}
