using UnityEngine;

public class LevelButton : MonoBehaviour {
    public string levelName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown() {
        Debug.Log("MOUSE DOWNED ON LEVEL BUTTON!");
        // Loads by scene name, and the scene must be in the build settings.
        Application.LoadLevel(levelName);
    }

    void OnMouseEnter() {
        Debug.Log("MOUSE ENTERED ON LEVEL BUTTOn!");
    }
}
