using UnityEngine;

/// <summary>
/// Pushes rigidbodies within radius away from this object's position.
/// </summary>
public class BombForce : MonoBehaviour {
    public float radius = 5.0f;
    public float power = 10.0f;
    public bool explodeOnSpawn = true;
    public bool explodeOnKill = true;
    public bool proximityPreCheck; // if on, this will check for objects in range when it spawns
                                   // the default it to check for objects in range when the explode
                                   // method is called

    private Collider[] affectedColliders;
    private Rigidbody[] affectedRigidbodies;

	// Use this for initialization
	void Start () {
        if (explodeOnSpawn) {
            Explode();
        }
        
        // Explode has already run by this point. This stored scan serves a later Kill.
        if (proximityPreCheck) {
            ProximityCheck();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Kill() {
        if (explodeOnKill) {
            Explode();
        }
    }

    public void ProximityCheck() {
        Vector3 explosionPos = transform.position;
        affectedColliders = Physics.OverlapSphere(explosionPos, radius);
        affectedRigidbodies = System.Array.ConvertAll(affectedColliders, hit => hit.rigidbody);
    }

    public void Explode() {
        // Rescans on each explosion unless a pre-check scan is stored. In that case colliders
        // found at spawn are pushed even if they have since moved away.
        if (!proximityPreCheck || affectedColliders == null) {
            ProximityCheck();
        }

        Vector3 explosionPos = transform.position;
     
        foreach (Collider hit in affectedColliders) {
            if (hit.rigidbody != null) {
                // Force grows with distance and with power squared: 3 units away at power 10 gives
                // magnitude 300.
                hit.rigidbody.AddForce((hit.transform.position - explosionPos) * power * power);
            }
        }
    }

    public void Explode2() {
        if (affectedRigidbodies == null) {
            ProximityCheck();
        }
        Vector3 explosionPos = transform.position;
        foreach (Rigidbody brick in affectedRigidbodies) {
            if (brick != null && Vector3.Distance(explosionPos, brick.gameObject.transform.position) <= radius) {
                brick.AddForce((brick.gameObject.transform.position - explosionPos)*power*power);
            }
        }
    }
}
