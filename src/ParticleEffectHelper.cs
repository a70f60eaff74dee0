/*
 * Plays explosions for enemies and the player through the static Instance set in Awake: each
 * public method spawns its particle prefab at a position and plays explosionSound once on this
 * object's AudioSource.
 */
using UnityEngine;
 
public class ParticleEffectHelper : MonoBehaviour
{
    public static ParticleEffectHelper Instance;
 
    public ParticleSystem particleEffectAsteroid;
	public ParticleSystem particleEffectEnemyShip;
	public ParticleSystem particleEffectPlayer;

	public AudioClip explosionSound;

	void Awake() {

		// The renderer of each of the three effects is moved to the Player sorting layer.
		particleEffectAsteroid.GetComponent<Renderer>().sortingLayerName = "Player";
		particleEffectEnemyShip.GetComponent<Renderer>().sortingLayerName = "Player";
		particleEffectPlayer.GetComponent<Renderer>().sortingLayerName = "Player";

		//warn if an instance already exists
		if(Instance != null) {
			
			// A second instance logs an error but still replaces Instance, so the latest Awake
			// wins.
			Debug.LogError("Multiple instances of ParticleEffectHelper");
		}
		Instance = this;
	}
 
    public void ExplosionAsteroid(Vector3 position)
    {
        instantiate(particleEffectAsteroid, position);
        GetComponent<AudioSource>().PlayOneShot(explosionSound);
    }

	public void ExplosionEnemyShip(Vector3 position)
	{
		instantiate(particleEffectEnemyShip, position);
		GetComponent<AudioSource>().PlayOneShot(explosionSound);
	}

	public void ExplosionPlayer(Vector3 position)
	{
		instantiate(particleEffectPlayer, position);
		GetComponent<AudioSource>().PlayOneShot(explosionSound);
	}
 
    //this function can be accessed to instantiate (and play) any particle effect
    ParticleSystem instantiate(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem newParticleSystem = Instantiate(prefab, position, Quaternion.identity) as ParticleSystem;
        // The copy's GameObject is destroyed startLifetime seconds after it is created.
        Destroy(newParticleSystem.gameObject, newParticleSystem.startLifetime);
        return newParticleSystem;
    }
}
