/*
 * Places a scaled-down copy of each non-null tile type from the tile master in a row under this
 * object, marking each copy as a menu tile and tagging it with its index.
 */
using UnityEngine;
/// <summary>
/// instantiates a scaled-down preview of every tile type of the tilemaster in a row
/// </summary>
public class TileBar : MonoBehaviour {
	public TileMaster tileMaster;
	public float xOffset = -2;
	public float xInterval = 0.45f;
	
	
	void Start () {
		if(tileMaster == null){
			tileMaster = (TileMaster)FindObjectOfType(typeof(TileMaster));
		}
		
		PopulateTileBar();
		
	}
	
	void Update () {
		
	}
	
	void PopulateTileBar()
	{
		if(tileMaster != null)
		{
			for(int i = 0; i < tileMaster.tileTypes.Length; i ++)
			{
				if(tileMaster.tileTypes[i] != null)
				{
					Vector3 newPosition = transform.position;
					// Slots follow the array index, so a null entry leaves a gap; with the
					// defaults, index 2 sits at 2*0.45-2 = -1.1.
					newPosition+= new Vector3(i*xInterval+xOffset,0,0);
					
					Quaternion newRotation = new Quaternion(0, 0, 0, transform.rotation.w);
					GameObject newTileType = (GameObject)Instantiate(tileMaster.tileTypes[i], newPosition, newRotation);
					
					Tile newTile = newTileType.GetComponent(typeof(Tile)) as Tile;
					
					float previewScale = newTile.previewScale;
					// Menu tiles are skipped by TileMaster when saving and clearing; the index
					// lets a saved number map back to tileTypes.
					newTile.inMenu = true;
					newTile.tileTypeNumber = i;
					newTileType.transform.localScale = new Vector3(previewScale, previewScale, previewScale);
					newTileType.transform.parent = transform;

				}
			}
		}
	}
}
