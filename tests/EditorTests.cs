/*
 * Tests the level-editing components: a field generator that flood-fills a grid from a start cell
 * and places an edge prefab beside each barrier, a tile master that saves and loads tile
 * placements as text lines, a bar that lays out tile types, a clickable 3D text field, and two
 * level-loading buttons. Helpers build generators whose prefabs are named after their fields,
 * barriers as tagged ten-unit boxes, and masters with two numbered tile types, so a clone's name
 * shows which prefab a cell got. Each scene starts from a reset Engine.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EditorTests : SceneTest {
	// a generator over a 10 by 10 grid of 10-unit cells, with a prefab named after each edge field
	static FieldGenerator Generator(int centerX, int centerY, int startX, int startY) {
		FieldGenerator field = new GameObject("field").AddComponent<FieldGenerator>();
		// Reflection picks every public GameObject field, so each edge field gets a prefab named
		// after itself and Tile can read the choice back from the clone's name.
		foreach (FieldInfo f in typeof(FieldGenerator).GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(field, Engine.Prefab(f.Name));
		field.gridWidth = field.gridHeight = 10;
		field.gridCenterX = centerX;
		field.gridCenterY = centerY;
		field.floodFillX = startX;
		field.floodFillY = startY;
		return field;
	}

	static void Barrier(float x, float z) {
		GameObject wall = new GameObject("wall") { tag = "Barrier" };
		wall.transform.position = new Vector3(x, 0, z);
		// A 10 by 10 scale spans one 10-unit cell.
		wall.transform.localScale = new Vector3(10, 1, 10);
		wall.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Finds the single generated child at the given point on the ground plane and returns its
	/// name; Single throws if there are none or several.
	/// </summary>
	static string Tile(FieldGenerator field, float x, float z) =>
		field.transform.Cast<Transform>().Single(t => t.position == new Vector3(x, 0, z)).gameObject.name;

	[Fact]
	public void FieldGeneratorEdgesASingleBarrier() {
		Barrier(0, 0);
		FieldGenerator field = Generator(0, 0, -20, -20);
		Engine.Frame();
		// Only the eight cells around the barrier get tiles, and the open cells farther away get
		// none.
		Assert.Equal(8, field.transform.Cast<Transform>().Count());
		// A tile at lower z than the barrier is fieldUp and one at lower x is fieldRight, while
		// the diagonal cells take the convex variants.
		Assert.Equal("fieldUp(Clone)", Tile(field, 0, -10));
		Assert.Equal("fieldDown(Clone)", Tile(field, 0, 10));
		Assert.Equal("fieldRight(Clone)", Tile(field, -10, 0));
		Assert.Equal("fieldLeft(Clone)", Tile(field, 10, 0));
		Assert.Equal("fieldUpConvex(Clone)", Tile(field, -10, -10));
		Assert.Equal("fieldLeftConvex(Clone)", Tile(field, 10, -10));
		Assert.Equal("fieldRightConvex(Clone)", Tile(field, -10, 10));
		Assert.Equal("fieldDownConvex(Clone)", Tile(field, 10, 10));
	}

	[Fact]
	public void FieldGeneratorPicksFullAndConcaveOffCentreAndRefusesAStartOnABarrier() {
		// cells (4, 5), (6, 5), (4, 6) and (5, 7) with the centre at cell (2, -1)
		Barrier(10, -10);
		Barrier(30, -10);
		Barrier(10, 0);
		Barrier(20, 10);
		// In line with the cells listed above, world (10, -10) lands in cell (1 + 5 - 2, -1 + 5 +
		// 1) = (4, 5). The second generator starts on that barrier.
		FieldGenerator field = Generator(2, -1, 0, 0), blocked = Generator(2, -1, 10, -10);
		Engine.Frame();
		// Cell (5, 5) at (20, -10) has barriers on both sides along x and gets fieldFull. The tile
		// at (20, 0) meets the barriers at (10, 0) and (20, 10) and gets a concave corner.
		Assert.Equal("fieldFull(Clone)", Tile(field, 20, -10));
		Assert.Equal("fieldLeftConcave(Clone)", Tile(field, 20, 0));
		Assert.Contains("Log: Error generating grid: floodfill start is on a barrier", Engine.Logs);
		// A refused start leaves that generator with no children.
		Assert.Empty(blocked.transform);
	}

	[Fact]
	public void FieldGeneratorPutsNegativePositionsInTheCellsBelowThem() {
		Barrier(-5, -5);
		// -5 / 10 is -0.5, which must floor to cell -1 and not truncate to 0. The barrier
		// therefore occupies the cell drawn at -10, and the tile below it sits at z = -20. The
		// second start at (-5, -5) is then on the barrier.
		FieldGenerator field = Generator(0, 0, -25, -25), blocked = Generator(0, 0, -5, -5);
		Engine.Frame();
		Assert.Equal("fieldUp(Clone)", Tile(field, -10, -20));
		Assert.Empty(blocked.transform);
	}

	/// <summary>
	/// A random folder name for each test keeps saved files apart; the levels folder under it is
	/// not created here.
	/// </summary>
	static string Folder() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "levels");

	static TileMaster Master(string folder) {
		TileMaster master = new GameObject("master").AddComponent<TileMaster>();
		master.saveDirectory = folder;
		master.tileTypes = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// Each type carries a Tile whose tileTypeNumber equals its index in tileTypes, and
			// that number is written as ttn in saved lines.
			master.tileTypes[i] = Engine.Prefab("tile " + i);
			master.tileTypes[i].AddComponent<Tile>().tileTypeNumber = i;
		}
		return master;
	}

	[Fact]
	public void TileMasterSavesAndLoadsTilesByKey() {
		string folder = Folder();
		TileMaster master = Master(folder);
		master.saveFile = "a.lvl";
		Object.Instantiate(master.tileTypes[1], new Vector3(3, 0, 6), Quaternion.identity);
		((GameObject)Object.Instantiate(master.tileTypes[0])).GetComponent<Tile>().inMenu = true;
		// The in-menu copy of type 0 is left out of the save, so the file holds only the placed
		// type-1 tile. Pressing l saves and pressing k loads.
		Engine.Frame();
		Engine.Press("l");
		Engine.Frame();
		Assert.Equal(new[] { "ttn:1;x:3;y:0;z:6" }, File.ReadAllLines(Path.Combine(folder, "a.lvl")));
		Engine.Press("k");
		Engine.Frame();
		// Loading replaced the placed tile with one rebuilt from the file, while the in-menu tile
		// stays.
		Assert.Equal(new[] { "master", "tile 0(Clone)", "tile 1(Clone)" }, Names());
		Tile loaded = (Object.FindObjectsOfType(typeof(Tile)) as Tile[]).Single(t => !t.inMenu);
		Assert.Equal(new Vector3(3, 0, 6), loaded.transform.position);
		Assert.Equal(1, loaded.tileTypeNumber);
	}

	[Fact]
	public void TileMasterSavesUnderTheTypedNameAndRefusesBadNames() {
		string folder = Folder();
		TileMaster master = Master(folder);
		TextMesh name = Text("name");
		name.gameObject.AddComponent<BoxCollider>();
		master.userSaveFile = name.gameObject.AddComponent<TextEdit3D>();
		Engine.Frame();
		// Saving before any name is typed is the first of three refused attempts.
		master.SaveLevel();
		Engine.Mouse(name.gameObject, "OnMouseDown");
		// Typing reaches the field only after the click.
		Engine.Type("../out.lvl");
		Engine.Frame();
		// The test lets two frames pass before it reads the typed name back from master.saveFile.
		Engine.Frame();
		Assert.Equal("../out.lvl", master.saveFile);
		master.SaveLevel();
		master.LoadLevel();
		// The other two warnings come from the save and the load under "../out.lvl", a name that
		// reaches outside the levels folder. No file is written anywhere under the random parent.
		Assert.Equal(3, Engine.Logs.Count(l => l.StartsWith("Warning: Level file name is not valid")));
		Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(folder), "*", SearchOption.AllDirectories));
		// Ten backspaces erase the ten characters of "../out.lvl" before b.lvl is typed.
		Engine.Type("\b\b\b\b\b\b\b\b\b\bb.lvl");
		Object.Instantiate(master.tileTypes[0], new Vector3(1, 2, 3), Quaternion.identity);
		Engine.Frame();
		Engine.Frame();
		master.SaveLevel();
		Assert.Equal(new[] { "ttn:0;x:1;y:2;z:3" }, File.ReadAllLines(Path.Combine(folder, "b.lvl")));
		master.LoadLevel();
		Engine.Frame();
		// Loading leaves one type-0 tile, rebuilt from the file in place of the one placed above.
		Assert.Equal(new[] { "master", "name", "tile 0(Clone)" }, Names());
	}

	[Fact]
	public void TileBarShowsEachTileTypeInARow() {
		TileMaster master = Master(Folder());
		master.tileTypes[1].GetComponent<Tile>().previewScale = 0.5f;
		GameObject bar = new GameObject("bar");
		bar.transform.position = new Vector3(10, 0, 0);
		bar.AddComponent<TileBar>();
		Engine.Frame();
		Tile[] shown = bar.transform.Cast<Transform>().Select(t => t.GetComponent<Tile>()).ToArray();
		Assert.Equal(new[] { 0, 1 }, shown.Select(t => t.tileTypeNumber));
		Assert.All(shown, t => Assert.True(t.inMenu));
		// The bar sits at x = 10 and its first preview appears 2 units to the left of it; the
		// half-scale second preview follows 0.45 units further along.
		Assert.Equal(new Vector3(8, 0, 0), shown[0].transform.position);
		Assert.Equal(new Vector3(8.45f, 0, 0), shown[1].transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), shown[1].transform.localScale);
	}

	[Fact]
	public void TextEdit3DTakesTypedTextAfterAClick() {
		TextMesh mesh = Text("field");
		mesh.gameObject.AddComponent<BoxCollider>();
		TextEdit3D field = mesh.gameObject.AddComponent<TextEdit3D>();
		Engine.Frame();
		// Text typed before the field is clicked is ignored.
		Engine.Type("ignored");
		Engine.Frame();
		Engine.Mouse(mesh.gameObject, "OnMouseDown");
		// The backspace deletes the x, which leaves lvl2.
		Engine.Type("lvl2x\b");
		Engine.Frame();
		Assert.Equal("lvl2", mesh.text);
		// The newline ends editing, so "more" and the later z are dropped.
		Engine.Type(".lvl\nmore");
		Engine.Frame();
		Engine.Type("z");
		Engine.Frame();
		Assert.Equal("lvl2.lvl", field.GetTextInput());
	}

	[Fact]
	public void LevelButtonLoadsItsLevelOnAClick() {
		Engine.AddLevel("menu", () => { });
		Engine.AddLevel("sling", () => new GameObject("ball"));
		GameObject button = new GameObject("button");
		button.AddComponent<BoxCollider>();
		button.AddComponent<LevelButton>().levelName = "sling";
		Engine.Frame();
		// The click loads "sling", level index 1, which replaces the button with the ball.
		Engine.Mouse(button, "OnMouseDown");
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new[] { "ball" }, Names());
	}

	[Fact]
	public void EscLvlLoaderLoadsByNameNextOrAgain() {
		int builds = 0;
		foreach (string level in new[] { "a", "b", "c" }) Engine.AddLevel(level, () => builds++);
		GameObject exit = new GameObject("exit");
		exit.AddComponent<BoxCollider>();
		EscLvlLoader loader = exit.AddComponent<EscLvlLoader>();
		// Keeping the exit object through loads lets one loader fire three times. The builds
		// counter records every level build, reloads included.
		Object.DontDestroyOnLoad(exit);
		Engine.Frame();
		loader.loadNextLevel = true;
		Engine.Mouse(exit, "OnMouseDown");
		// Load-next moves from the first level to index 1.
		Engine.Frame();
		Assert.Equal((1, 1), (Application.loadedLevel, builds));
		loader.reloadLevel = true;
		loader.loadNextLevel = false;
		Engine.Mouse(exit, "OnMouseDown");
		Engine.Frame();
		// Reload rebuilds index 1 without moving on.
		Assert.Equal((1, 2), (Application.loadedLevel, builds));
		loader.levelName = "c";
		Engine.Press("escape");
		Engine.Frame();
		// With a name set, escape loads "c" even though reloadLevel is still on.
		Assert.Equal((2, 3), (Application.loadedLevel, builds));
		loader.levelName = "";
		loader.reloadLevel = false;
		Engine.Press("escape");
		Engine.Frame();
		// With no name set and neither flag on, escape loads nothing.
		Assert.Equal((2, 3), (Application.loadedLevel, builds));
	}
}
