using UnityEngine;

// sits on the game's camera, so the slingshot can find it
public class CameraClickMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
