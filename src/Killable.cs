/*
 * Holds hit points for an object, spawning a hit effect on Damage and, once health is zero or
 * below, a death effect plus each deathSpawnList object before destroying itself. Damage and Kill
 * only change health; the clamp to maxHealth, the death handling and the health text all happen in
 * the next Update.
 */
using UnityEngine;

public class Killable : MonoBehaviour {
    public int health = 10;
    public int maxHealth = 10;
    public GameObject hitFX;
    public GameObject deathFX;
    public GameObject[] deathSpawnList; // list of objects to spawn on death
    public bool killable = true;
    public TextMesh healthText;

    private AudioSource qacAudio;

	// Use this for initialization
	void Start () {
        qacAudio = audio;
	}

    void OnDisable() {

    }
	
	// Update is called once per frame
	void Update () {
        if (health > maxHealth) {
            health = maxHealth;
        }

        if (health <= 0) {
            if (deathFX != null) {
                Instantiate(deathFX, transform.position, transform.rotation);
            }

            foreach (GameObject spawnable in deathSpawnList) {
                GameObject spawnedObject = 
                    (GameObject)Instantiate(spawnable, 
                                 transform.position, transform.rotation);
                // Spawned objects take this object's tag, whatever tag their prefab had.
                spawnedObject.tag = tag;
            }

            Destroy(gameObject);
        }

        if (healthText != null) {
            healthText.text = health.ToString();
        }
	}
    
    public void Kill() {
        health = 0;
    }

    public void Damage(int damage) {
        health -= damage;

        if (hitFX != null) {
            Instantiate(hitFX, transform.position, transform.rotation);
        }
    }
}
