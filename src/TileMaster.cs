/*
 * Saves and loads levels as text files of tile positions under a save directory, driven by the
 * save and load keys or the public overloads. The file name is re-read from the text field every
 * frame, so the key handlers use whatever it holds at that moment. Only tiles not marked as menu
 * tiles are written, cleared or recreated, and recreated tiles come from tileTypes by their stored
 * index.
 */
using UnityEngine;
using System.IO;

public class TileMaster : MonoBehaviour {
	
	public GameObject[] tileTypes;
	
	public TextEdit3D userSaveFile; // text field that supplies the save file name


	public int xSnap = 3;
	public int ySnap = 3;
	public int zSnap = 3;

	public string saveDirectory = "levels";
	public string saveFile = "leve1.lvl";
	
	public KeyCode saveKey = KeyCode.L;
	public KeyCode loadKey = KeyCode.K;  // this is for the local run-throughs
	
	
	// Use this for initialization
	void Start () {
		if(!Directory.Exists(saveDirectory))
		{
			Directory.CreateDirectory(saveDirectory);
		}
		
		if( userSaveFile != null ){
			saveFile = userSaveFile.GetTextInput();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		CheckInput();
	}

	void CheckInput()
	{
		if( userSaveFile != null ){
			saveFile = userSaveFile.GetTextInput();
		}
		
		
		if(Input.GetKeyDown(saveKey)){
			SaveLevel(saveFile);
		}
		if(Input.GetKeyDown(loadKey)){
			LoadLevel(saveFile);
		}
		
	}
	
	
	public void SaveLevel(){
		SaveLevel(saveFile);
	}
	
	public void LoadLevel(){
		LoadLevel(saveFile);
	}
	
	
	void SaveLevel(string lvlfname)
	{
		Debug.Log("SAVING LEVEL: " +lvlfname);
		// Both the given name and the current saveFile must resolve inside the save directory
		// before anything is written or deleted.
		if(!IsInSaveDirectory(saveDirectory+"//"+lvlfname) || !IsInSaveDirectory(saveDirectory+"//"+saveFile))
		{
			Debug.LogWarning("Level file name is not valid: " + lvlfname);
			return;
		}
		Tile[] tiles = FindObjectsOfType(typeof(Tile)) as Tile[];
		
		StreamWriter writer;
		
		if(!File.Exists(saveDirectory+"//"+lvlfname))
		{
			 // The writer opens in append mode, so any existing file is deleted first.
			 writer = new StreamWriter(saveDirectory+"//"+lvlfname, true);
		}
		else
		{
			File.Delete(saveDirectory+"//"+saveFile);
			writer = new StreamWriter(saveDirectory+"//"+lvlfname, true);
		}
		
		foreach(Tile tile in tiles)
		{
			if(!tile.inMenu)
			{
				Vector3 pos = tile.transform.position;
				// Each tile becomes one line, for example "ttn:2;x:3;y:0;z:-6".
				writer.WriteLine("ttn:"+tile.tileTypeNumber+";x:"+pos.x+";y:"+pos.y+";z:"+pos.z);
			}
		}
		writer.Close();
	}
	
	void LoadLevel(string lvlfname)
	{
		if(!IsInSaveDirectory(saveDirectory+"//"+lvlfname))
		{
			Debug.LogWarning("Level file name is not valid: " + lvlfname);
			return;
		}
		// Existing placed tiles are removed before the file is checked, so a missing file leaves
		// the level empty.
		ClearTiles();
		if(File.Exists(saveDirectory+"//"+lvlfname))
		{
			using StreamReader reader = new StreamReader(saveDirectory+"//"+lvlfname, true);

			string tileDataString;
			while((tileDataString = reader.ReadLine()) != null)
			{
				string[] tileVals = tileDataString.Split(';');
				// Keys absent from a line keep these defaults, so "ttn:1;x:3" places type 1 at (3,
				// 0, 0).
				int tileTypeNumber = 0;
				float x = 0, y = 0, z = 0;
				foreach(string val in tileVals)
				{
					string[] tileData = val.Split(':');
					if( tileData[0] == "ttn" )
					{
						tileTypeNumber = int.Parse(tileData[1]);
					}
					if( tileData[0] == "x" )
					{
						x = float.Parse(tileData[1]);
					}
					
					if( tileData[0] == "y" )
					{
						y = float.Parse(tileData[1]);
					}
					if( tileData[0] == "z" )
					{
						z = float.Parse(tileData[1]);
					}
				}
				
				Vector3 newPos = new Vector3(x, y, z);
				// The stored number is used directly as an index into tileTypes.
				Instantiate(tileTypes[tileTypeNumber], newPos, transform.rotation);
			}
			reader.Close();
		}
	}
	
	private bool IsInSaveDirectory(string path)
	{
		try
		{
			string baseDir = Path.GetFullPath(string.IsNullOrEmpty(saveDirectory) ? "." : saveDirectory);
			if(!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseDir += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath(path);
			// Both paths are made absolute, so "levels//../x.lvl" resolves outside the base and
			// fails; the length check rejects the directory itself, and any path exception also
			// yields false.
			return fullPath.StartsWith(baseDir, System.StringComparison.Ordinal) && fullPath.Length > baseDir.Length;
		}
		catch(System.Exception)
		{
			return false;
		}
	}
	
	void ClearTiles()
	{
		Tile[] tiles = FindObjectsOfType(typeof(Tile)) as Tile[];

		foreach(Tile tile in tiles)
		{
			if(!tile.inMenu)
			{
				Destroy(tile.gameObject);
			}
		}
	}
}
