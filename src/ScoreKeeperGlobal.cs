using UnityEngine;

public class ScoreKeeperGlobal : MonoBehaviour {
    public string[] LevelList;

	// Use this for initialization
	void Start () {
        // Survives scene loads, so LevelList stays available after Application.LoadLevel.
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
