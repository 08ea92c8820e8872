/*
 * Spawns a copy of a rigidbody prefab and pushes it along this object's forward axis whenever
 * something collides with it, then stays disarmed for a short delay. Launch turns this collider
 * off and sets armingClock, and Update counts the clock down and turns the collider back on once
 * it reaches zero.
 */
using UnityEngine;

public class BumpLauncher : MonoBehaviour {
    public Rigidbody launchObject;
    public float power = 100.0f;
    protected float armingClock;
    protected float armingDelay = 0.25f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (armingClock > 0) {
            armingClock -= Time.deltaTime;
        }
        else {
            collider.enabled = true;
        }
	}

    void OnCollisionEnter(Collision other) {
        Launch(power * transform.forward);       
    }

    public void Launch(Vector3 force) {
        // A launch is refused while armingClock is still positive, so hits within the 0.25 s delay
        // spawn nothing.
        if (launchObject != null && armingClock <= 0) {
            Rigidbody spawnedLaunchObject = (Rigidbody)Instantiate(launchObject, transform.position, transform.rotation);
			collider.enabled = false;
            spawnedLaunchObject.AddForce(force);
            armingClock = armingDelay;    
        }
    }

    // all recursive
    public void IgnoreColliders(Transform t, Collider c) {
        if (t.gameObject.collider != null) {
            Physics.IgnoreCollision(t.gameObject.collider, c);
        }

        foreach (Transform child in t) {
            IgnoreColliders(child, c);
        }
    }
}
