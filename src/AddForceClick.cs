using UnityEngine;

public class AddForceClick : MonoBehaviour {
    public float force = -10000.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// A click pushes along world X. The default of -10000 pushes toward negative X. A collider is
    /// needed to receive clicks.
    /// </summary>
    void OnMouseDown() {
        if (rigidbody != null) {
            Vector3 currForce = new Vector3(force, 0, 0);
            rigidbody.AddForce(currForce);
        }
    }
}
