using UnityEngine;

public class AutokillTimer : MonoBehaviour {
    public float timer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down in seconds. A timer of 0 or less destroys the object on its first frame.
        if (timer > 0.0f) {
            timer -= Time.deltaTime;
        }
        else {
            Destroy(gameObject);
        }
	}
}
