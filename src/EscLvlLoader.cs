/*
 * Loads a scene when Escape is pressed or the object is clicked, choosing the named level first,
 * else the next build index, else the current one.
 */
using UnityEngine;

public class EscLvlLoader : MonoBehaviour {
    public string levelName;
    public bool loadNextLevel;
    public bool reloadLevel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            LoadLevel();
        }
	}

    void OnMouseDown() {
        LoadLevel();
    }

    private void LoadLevel() {
        // Any levelName other than the empty string takes precedence over both flags.
        if (levelName != string.Empty) {
            Application.LoadLevel(levelName);
        }
        else if (loadNextLevel) {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (reloadLevel) {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
