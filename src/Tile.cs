using UnityEngine;
	
public class Tile : MonoBehaviour {
	public float baseOffset = 0; // so we can place tiles at different heights, relative to the base offset.
	public int tileTypeNumber = 0; // so we can save this tile to the level file
	public bool inMenu = false;
	public float previewScale = 0.25f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
