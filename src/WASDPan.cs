/*
 * Moves the object with W/A/S/D at panSpeed units per second, optionally turning it to follow the
 * main camera first so the keys pan relative to the view.
 */
using UnityEngine;

public class WASDPan : MonoBehaviour {
    private Transform qacTransform;

    public float panSpeed = 3.0f;
    public bool relativeToCamera = true;

	// Use this for initialization
	void Start () {
        qacTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        CheckInput();
	}
    
    private void CheckInput(){
        Vector3 moveVector = new Vector3();

        if (Input.GetKey("w")){
            moveVector += new Vector3(0,0,panSpeed);
        }

        if (Input.GetKey("s")){
            moveVector += new Vector3(0,0,-panSpeed);
        }

        if (Input.GetKey("a")){
            moveVector += new Vector3(-panSpeed,0,0);
        }

        if (Input.GetKey("d")){
            moveVector += new Vector3(panSpeed,0,0);
        }
        
        if (relativeToCamera) {
            Quaternion cameraRot = Camera.mainCamera.transform.rotation;
            // Builds the rotation from only the y and w parts of the camera's quaternion.
            qacTransform.rotation = new Quaternion(0.0f, cameraRot.y, 0.0f, cameraRot.w);
        }

        // Translate works in local space by default, so after the rotation above W moves along the
        // object's forward; deltaTime makes speed independent of frame rate.
        qacTransform.Translate(moveVector*Time.deltaTime);
    }
}
