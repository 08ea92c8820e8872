using UnityEngine;

public class ScoreKeeperGlobal : MonoBehaviour {
    public string[] LevelList;

	// Use this for initialization
	void Start () {
        // a keeper kept from an earlier load is already there, so this copy goes
        if (FindObjectsOfType(typeof(ScoreKeeperGlobal)).Length > 1) {
            Destroy(gameObject);
            return;
        }
        // Survives scene loads, so LevelList stays available after Application.LoadLevel.
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
