using UnityEngine;

public class MaterialClickSwap : MonoBehaviour {
    private Material orgMaterial;

	// Use this for initialization
	void Start () {
        // Reading renderer.material gives this renderer its own material instance.
        orgMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
