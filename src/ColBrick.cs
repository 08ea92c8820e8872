using UnityEngine;

public class ColBrick : MonoBehaviour {
	public float minSpeed; // slower than this counts as stopped

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
