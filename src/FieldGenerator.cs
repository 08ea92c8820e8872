/*
 * Builds field tiles along the inside of a barrier outline at start. Start marks every tagged
 * barrier's box collider on an integer grid, flood-fills the empty cells reachable from a start
 * point, then spawns one field prefab on each filled cell that touches a barrier, picking the
 * prefab from which neighbours are barriers. World and grid positions are linked by
 * barrierDimensions and by gridCenterX/Y, which shift the grid so that world cell gridCenter lands
 * in the array's middle.
 */
using UnityEngine;
using System.Collections;

public class FieldGenerator : MonoBehaviour {
    public GameObject fieldUp, fieldUpConcave, fieldUpConvex;
    public GameObject fieldLeft, fieldLeftConcave, fieldLeftConvex;
    public GameObject fieldDown, fieldDownConcave, fieldDownConvex;
    public GameObject fieldRight, fieldRightConcave, fieldRightConvex;
    public GameObject fieldFull;
    public int barrierDimensions = 10; // dimensions of barriers
    public string barrierTag = "Barrier"; // tag of the "barrier" objects
    public float barrierXOffset;
    public float barrierYOffset;
    public int gridWidth = 100; // maximum horizontal dimension of the field
    public int gridHeight = 100; // maximum vertical dimension of the field
    /// <summary>
    /// Set in world units; Start overwrites them with grid indices, so after Start they no longer
    /// hold world coordinates.
    /// </summary>
    public int floodFillX;
    public int floodFillY;
    /// <summary>
    /// World cell index (world position divided by barrierDimensions) that maps to the grid's
    /// middle column; gridCenterY does the same for rows against world z.
    /// </summary>
    public int gridCenterX;
    public int gridCenterY;

    /// <summary>
    /// Indexed as [x cell, z cell]; cells still 0 after the flood fill were not reachable from the
    /// start point.
    /// </summary>
    private int[,] grid; // the level's grid; 0 is nothing, 1 is barrier/occupied, 2 is field/empty
    private GameObject[] barriers; // the individual barrier objects in the level

	private void Start () {
        grid = new int[gridWidth, gridHeight];

        // initialize the array
        for (int x = 0; x < gridWidth; x++) {
            for (int y = 0; y < gridHeight; y++) {
                grid[x, y] = 0;
            }
        }

        // find and store all barriers
        barriers = GameObject.FindGameObjectsWithTag(barrierTag);

        // mark barriers in the grid
        for (int i = 0; i < barriers.Length; i++) {
            Transform trans = barriers[i].transform;
            // Each tagged barrier must carry a BoxCollider, or the cast throws; its size times the
            // transform scale gives the barrier's extent in world units.
            BoxCollider col = (BoxCollider)barriers[i].collider;
            // grid cell of the start point of the barrier
            int x = Mathf.FloorToInt(trans.position.x / barrierDimensions) + gridWidth / 2 - gridCenterX;
            int y = Mathf.FloorToInt(trans.position.z / barrierDimensions) + gridHeight / 2 - gridCenterY;
            // grid cell of the endpoint of the barrier
            int x2 = (int)(trans.localScale.x * col.size.x / barrierDimensions + x);
            int y2 = (int)(trans.localScale.z * col.size.z / barrierDimensions + y);

            // Loops clamp to the grid, so a barrier partly outside is cut off and one wholly
            // outside marks nothing; x2 and y2 are exclusive, so the example above marks cells 47
            // and 48.
            for (int k = Mathf.Max(x, 0); k < gridWidth && k < x2; k++) {
                for (int m = Mathf.Max(y, 0); m < gridHeight && m < y2; m++) {
                    grid[k, m] = 1;
                }
            }
        }

        // flood fill

        floodFillX = Mathf.FloorToInt((float)floodFillX / barrierDimensions);
        // Dividing as float lets FloorToInt round negatives down, so -5 gives -1 rather than the 0
        // that integer division would give; then 35 with dimensions 10 and width 100 becomes 3 +
        // 50 = 53.
        floodFillY = Mathf.FloorToInt((float)floodFillY / barrierDimensions);

        floodFillX += gridWidth / 2 - gridCenterX;
        floodFillY += gridHeight / 2 - gridCenterY;

        // Only a log: the fill still runs, but a start cell of 1 is popped and skipped, so nothing
        // is filled and no fields are spawned.
        if (grid[floodFillX, floodFillY] == 1) {
            Debug.Log("Error generating grid: floodfill start is on a barrier");
        }

        // setup a stack for recursion
        Stack s = new Stack();
        Vector2 firstNode = new Vector2(floodFillX, floodFillY);
        s.Push(firstNode);
        // pretend to use recursion
        while (s.Count > 0) {
            Vector2 pNode = (Vector2)s.Pop();
            int x = (int)pNode.x;
            int y = (int)pNode.y;
            // if the node is empty, make it an open field
            if (grid[x, y] == 0) {
                grid[x, y] = 2;
                // push the surrounding 4 nodes if possible
                if (x - 1 >= 0) {
                    s.Push(new Vector2(x - 1, y));
                }
                if (x + 1 < gridWidth) {
                    s.Push(new Vector2(x + 1, y));
                }
                if (y - 1 >= 0) {
                    s.Push(new Vector2(x, y - 1));
                }
                if (y + 1 < gridHeight) {
                    s.Push(new Vector2(x, y + 1));
                }
            }
        }

        // create the fields
        for (int x = 1; x < gridWidth - 1; x++) {
            for (int y = 1; y < gridHeight - 1; y++) {
                if (grid[x,y] == 2) {
                    // Only filled cells with a barrier among any of their eight neighbours get a
                    // field.
                    if (grid[x-1, y-1] == 1 || grid[x-1, y] == 1 || grid[x, y-1] == 1 || 
                        grid[x+1, y-1] == 1 || grid[x-1, y+1] == 1 || grid[x+1, y] == 1 ||
                        grid[x, y+1] == 1 || grid[x+1, y+1] == 1) {
                        // create an open field in
                        GameObject fieldObject = null;

                        bool down = grid[x, y - 1] == 1;
                        bool up = grid[x, y + 1] == 1;
                        bool left = grid[x - 1, y] == 1;
                        bool right = grid[x + 1, y] == 1;

                        // Edge neighbours decide first: barriers on opposite sides give fieldFull,
                        // two adjacent sides give a Concave piece (below and left gives
                        // fieldDownConcave), one side gives the straight piece for that side.
                        if (down) {
                            if (up) {
                                fieldObject = fieldFull;
                            }
                            else if (left) {
                                fieldObject = fieldDownConcave;
                            }
                            else if (right) {
                                fieldObject = fieldRightConcave;
                            }
                            else {
                                fieldObject = fieldDown;
                            }
                        }
                        else if (up) {
                            if (left) {
                                fieldObject = fieldLeftConcave;
                            }
                            else if (right) {
                                fieldObject = fieldUpConcave;
                            }
                            else {
                                fieldObject = fieldUp;
                            }
                        }
                        else if (left) {
                            if (right) {
                                fieldObject = fieldFull;
                            }
                            else {
                                fieldObject = fieldLeft;
                            }
                        }
                        else if (right) {
                            fieldObject = fieldRight;
                        }
                        else if (grid[x - 1, y - 1] == 1) {
                            fieldObject = fieldDownConvex;
                        }
                        else if (grid[x + 1, y - 1] == 1) {
                            fieldObject = fieldRightConvex;
                        }
                        else if (grid[x - 1, y + 1] == 1) {
                            fieldObject = fieldLeftConvex;
                        }
                        else {
                            fieldObject = fieldUpConvex;
                        }

                        // Inverse of the barrier mapping: cell 47 with width 100, centre 0 and
                        // dimensions 10 gives (47 - 50) * 10 = -30, plus the offset, at height 0.
                        Vector3 pos = new Vector3((x - gridWidth / 2 + gridCenterX) * barrierDimensions + barrierXOffset,
                                                  0,
                                                  (y - gridHeight / 2 + gridCenterY) * barrierDimensions + barrierYOffset);
                        Quaternion spawnRot = Quaternion.identity;
                        // Spawned with no rotation; the variant chosen above carries the
                        // orientation.
                        GameObject newField = (GameObject)Instantiate(fieldObject, pos, spawnRot);
                        // Parented under this object, so moving or destroying the generator
                        // carries every field with it.
                        newField.transform.parent = gameObject.transform;
                    }
                }
            }       
        }
	}
	
	private void Update () {
	
	}
}
