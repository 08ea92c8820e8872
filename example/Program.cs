// The start: a short host for the game's scripts on the stand-in engine (stubs/UnityEngine). It
// builds the levels a designer would have made, loads the first and hands standard input's
// commands to the scripts, a frame a line.
using System;
using System.Linq;
using UnityEngine;

string[] playable = { "sling", "editor" };

Engine.AddLevel("menu", () => {
	new GameObject("global").AddComponent<ScoreKeeperGlobal>().LevelList = playable;
	for (int i = 0; i < playable.Length; i++) {
		GameObject button = Place(new GameObject(playable[i]), 5 * i, 0);
		button.AddComponent<BoxCollider>();
		button.AddComponent<LevelButton>().levelName = playable[i];
	}
});

Engine.AddLevel("sling", () => {
	GameObject camera = new GameObject("camera");
	camera.tag = "MainCamera";
	camera.transform.position = new Vector3(0, 40, 0);
	camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	camera.AddComponent<Camera>();
	camera.AddComponent<CameraClickMove>();
	camera.AddComponent<WASDPan>().relativeToCamera = false; // else it would drop the camera's tilt

	GameObject arrow = Engine.Prefab("arrow");
	arrow.AddComponent<Renderer>();
	GameObject ball = new GameObject("ball");
	ball.AddComponent<Rigidbody>();
	ball.AddComponent<BoxCollider>();
	ball.AddComponent<SlingShot>().arrowPrefab = arrow;
	ball.AddComponent<Killable>();

	TextMesh score = Place(new GameObject("score"), -10, 10).AddComponent<TextMesh>();
	score.gameObject.AddComponent<ScoreKeeperLocal>().scoreDisplay = score;

	GameObject bomb = Place(new GameObject("bomb"), 20, 0);
	bomb.AddComponent<BombForce>();
	bomb.AddComponent<Killable>();

	GameObject puck = Engine.Prefab("puck");
	puck.AddComponent<Rigidbody>();
	puck.AddComponent<BoxCollider>();
	GameObject launcher = Place(new GameObject("launcher"), 0, 10);
	launcher.AddComponent<BoxCollider>();
	launcher.AddComponent<BumpLauncher>().launchObject = puck.rigidbody;

	Place(new GameObject("exit"), 10, 10).AddComponent<EscLvlLoader>().levelName = "menu";
});

Engine.AddLevel("editor", () => {
	TileMaster master = new GameObject("tiles").AddComponent<TileMaster>();
	master.tileTypes = new GameObject[2];
	for (int i = 0; i < 2; i++) {
		master.tileTypes[i] = Engine.Prefab("tile " + i);
		master.tileTypes[i].AddComponent<Tile>().tileTypeNumber = i;
	}
	Place(new GameObject("bar"), 0, 5).AddComponent<TileBar>().tileMaster = master;
	GameObject field = Place(new GameObject("file name"), 0, -5);
	field.AddComponent<TextMesh>();
	field.AddComponent<BoxCollider>();
	master.userSaveFile = field.AddComponent<TextEdit3D>();
	new GameObject("exit").AddComponent<EscLvlLoader>().levelName = "menu";
});

Application.LoadLevel("menu");
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Trim().Split(' ', 2);
	string argument = words.Length > 1 ? words[1] : "";
	int frames = 1;
	try {
		switch (words[0]) {
			case "mouse":
				string[] xy = argument.Split(' ');
				Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
				break;
			case "down": case "drag": case "up":
				GameObject target = Objects().FirstOrDefault(g => g.name == argument);
				if (target == null) throw new ArgumentException("no object named '" + argument + "'");
				Engine.Mouse(target, words[0] == "down" ? "OnMouseDown" : words[0] == "drag" ? "OnMouseDrag" : "OnMouseUp");
				break;
			case "press": Engine.Press(argument); break;
			case "release": Engine.Release(argument); break;
			case "type": Engine.Type(argument); break;
			case "frames": frames = int.Parse(argument); break;
			default: throw new ArgumentException("unknown command '" + words[0] + "'");
		}
		for (int i = 0; i < frames; i++) Engine.Frame();
	}
	catch (Exception e) {
		Console.WriteLine(e.Message);
		continue;
	}
	Console.WriteLine("level " + Application.loadedLevel);
	foreach (GameObject g in Objects()) {
		TextMesh text = g.GetComponent<TextMesh>();
		Killable killable = g.GetComponent<Killable>();
		if (g.rigidbody == null && text == null && killable == null) continue;
		Console.WriteLine("  " + g.name + " " + g.transform.position + (text != null ? " text '" + text.text + "'" : "") + (killable != null ? " health " + killable.health : ""));
	}
}

static GameObject[] Objects() => UnityEngine.Object.FindObjectsOfType(typeof(Component)).Select(c => ((Component)c).gameObject).Distinct().ToArray();

static GameObject Place(GameObject g, float x, float z) {
	g.transform.position = new Vector3(x, 0, z);
	return g;
}
