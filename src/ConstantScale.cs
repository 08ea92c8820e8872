using UnityEngine;

public class ConstantScale : MonoBehaviour {
    public Vector3 scaleRate = new Vector3(0.1f, 0.1f, 0.1f);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Grows per frame, not per second, so the growth speed depends on frame rate.
        transform.localScale += scaleRate;
	}
}
