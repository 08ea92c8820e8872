using UnityEngine;

public class HugTerrain : MonoBehaviour {
    //private
    private Transform qacTransform;

    //public
    public LayerMask terrainMask = 9; // mask to include when hugging the floor
    public float raycastLength = 100.0f; // length of ray for hug floor

	// Use this for initialization
	void Start () {
        qacTransform = transform;
	}
	
    void Awake(){
        qacTransform = transform;
        HugFloor();
    }

    /// <summary>
    /// Also runs in the editor while selected, so placement shows without entering play mode.
    /// </summary>
    void OnDrawGizmosSelected(){
        qacTransform = transform;
        HugFloor();
    }
    
	// Update is called once per frame
	void Update () {
        HugFloor();
	}

    //place object right above terrain
    private void HugFloor(){
        // Starts half of raycastLength above and casts the full length down. With 100, terrain is
        // found within 50 above or below.
        Ray terrainDetect = 
            new Ray(transform.position + new Vector3(0,raycastLength/2,0), 
                         Vector3.down);

        RaycastHit hit;
        if (Physics.Raycast(terrainDetect, out hit, raycastLength, terrainMask.value)){
            // Moves the pivot onto the hit point. With no hit, the position is left as it is.
            transform.position = hit.point;
        }
    }

}
