using UnityEngine;

public class FixFollow : MonoBehaviour {
    public Transform subject;
    public Vector3 offset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Copies position only, not rotation. Once the subject is gone, this object destroys
        // itself.
        if (subject != null) {
            transform.position = (subject.position + offset);
        }
        else {
            Destroy(gameObject);
        }
	}
}
