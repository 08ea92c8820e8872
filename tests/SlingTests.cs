/*
 * Tests two kinds of component. The slingshot turns a mouse drag into a launch force on its own
 * body or on a spawned copy of a prefab, counts shots against a limit, and shows an arrow and
 * plays sounds while dragging. The score keepers multiply points by bounce and smash chains while
 * a bonus timer runs. The two score keepers share one test body through dynamic dispatch because
 * they expose the same member names. Each test relies on SceneTest resetting Engine and builds its
 * camera, bodies and text displays from scratch.
 */
using UnityEngine;
using Xunit;

public class SlingTests : SceneTest {
	[Fact]
	public void SlingShotLaunchesItselfByTheClampedDrag() {
		Rigidbody ball = Body("ball", 0, 0);
		SlingShot sling = ball.gameObject.AddComponent<SlingShot>();
		sling.displayArrows = false;
		sling.maxForce = 50;
		TextMesh chain = Text("bounce");
		ScoreKeeperLocal keeper = chain.gameObject.AddComponent<ScoreKeeperLocal>();
		keeper.bounceChainDisplay = chain;
		// With bonus time on the clock, the text shows the keeper's bounce chain of 1 after the
		// click.
		keeper.AddToBonusTimer(10);
		Engine.Frame();
		keeper.AddBounceChain();
		Input.mousePosition = new Vector3(100, 100, 0);
		// The drag is measured from this mouse position to the one at release.
		Engine.Mouse(ball.gameObject, "OnMouseDown");
		Assert.Equal("1", chain.text);
		Input.mousePosition = new Vector3(160, 180, 0);
		Engine.Mouse(ball.gameObject, "OnMouseUp");
		Engine.Frame(0.5f);
		// (-60, -80) clamped to 50 is (-30, -40); times 100 and pushed for half a second
		Assert.Equal(new Vector3(-1500, 0, -2000), ball.velocity);
		// One shot has been spent from the limit.
		Assert.Equal(sling.slingshotLimit - 1, sling.GetShotsLeft());
		// not yet reset, so a new click fires nothing
		Engine.Mouse(ball.gameObject, "OnMouseDown");
		Engine.Mouse(ball.gameObject, "OnMouseUp");
		Assert.Equal(sling.slingshotLimit - 1, sling.GetShotsLeft());
		Engine.Frame(0.5f);
		// Half a second later the sling still counts as pulled.
		Assert.True(sling.GetPulledSwitch());
		sling.allowAnytimePull = true;
		Engine.Frame();
		// allowAnytimePull lets the next frame clear the pulled state.
		Assert.False(sling.GetPulledSwitch());
		sling.allowAnytimePull = false;
		Engine.Mouse(ball.gameObject, "OnMouseDown");
		// ResetShot at once clears the state set by the new press.
		sling.ResetShot();
		Assert.False(sling.GetPulledSwitch());
	}

	[Fact]
	public void SlingShotLaunchesACopyThatDoesNotHitIt() {
		GameObject stone = Engine.Prefab("stone");
		stone.AddComponent<BoxCollider>();
		GameObject post = new GameObject("post");
		post.transform.position = new Vector3(5, 0, 5);
		post.AddComponent<BoxCollider>();
		Hits hits = post.AddComponent<Hits>();
		SlingShot sling = post.AddComponent<SlingShot>();
		sling.selfLaunchMode = false;
		sling.displayArrows = false;
		sling.launchObject = stone.AddComponent<Rigidbody>();
		Engine.Frame();
		Engine.Mouse(post, "OnMouseDown");
		// The release at screen (0, -10) is turned around into a launch along +z.
		Input.mousePosition = new Vector3(0, -10, 0);
		Engine.Mouse(post, "OnMouseUp");
		Engine.Frame(0.001f);
		// The scene search does not find the prefab itself, so the only body is the launched copy.
		Rigidbody copy = Assert.Single(Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[]);
		Assert.Equal(new Vector3(0, 0, 1), copy.velocity);
		// From the post's position (5, 0, 5), one unit per second for 0.001 s moves the copy to z
		// = 5.001.
		Assert.Equal(new Vector3(5, 0, 5.001f), copy.transform.position);
		// The copy starts inside the post's collider, yet the post records no collision.
		Assert.Equal(0, hits.count);
	}

	[Fact]
	public void SlingShotDrawsTheArrowPlaysSoundsAndKillsPastItsLimit() {
		GameObject eye = new GameObject("camera");
		eye.transform.position = new Vector3(0, 30, 0);
		eye.transform.rotation = Quaternion.Euler(90, 0, 0);
		eye.AddComponent<Camera>();
		eye.AddComponent<CameraClickMove>();
		GameObject arrow = Engine.Prefab("arrow");
		arrow.AddComponent<Renderer>();
		Rigidbody ball = Body("ball", 0, 0);
		Killable life = ball.gameObject.AddComponent<Killable>();
		SlingShot sling = ball.gameObject.AddComponent<SlingShot>();
		sling.arrowPrefab = arrow;
		AudioSource idle = new GameObject("idle").AddComponent<AudioSource>(), rev = new GameObject("rev").AddComponent<AudioSource>();
		sling.driveSounds = new[] { idle, rev };
		sling.driveThresholds = new[] { 10f };
		sling.selectSound = new GameObject("select").AddComponent<AudioSource>();
		sling.launchSound = new GameObject("launch").AddComponent<AudioSource>();
		Engine.Frame();

		Engine.Mouse(ball.gameObject, "OnMouseDown");
		// Pressing on the ball plays the select sound.
		Assert.True(sling.selectSound.isPlaying);
		Input.mousePosition = new Vector3(3, 4, 0);
		Engine.Mouse(ball.gameObject, "OnMouseDrag");
		// A drag 5 units long is under the single threshold of 10, so the first drive sound plays.
		Assert.True(idle.isPlaying);
		Engine.Frame();
		// the mouse's world point is (3, 10, 4), the ball's at that height (0, 10, 0)
		Transform shown = GameObject.FindGameObjectsWithTag("Untagged")[^1].transform;
		Assert.Equal("arrow(Clone)", shown.gameObject.name);
		// The arrow sits midway between the ball and the mouse at (1.5, 10, 2), and its x scale of
		// 2.5 is half the 5-unit drag.
		Assert.Equal(new Vector3(1.5f, 10, 2), shown.position);
		Assert.Equal(2.5f, shown.localScale.x, 4);
		Input.mousePosition = new Vector3(12, 16, 0);
		Engine.Mouse(ball.gameObject, "OnMouseDrag");
		// Screen (12, 16) gives a 20-unit drag, which is past the threshold, so the second sound
		// takes over and the first stops.
		Assert.True(rev.isPlaying);
		Assert.False(idle.isPlaying);
		Engine.Mouse(ball.gameObject, "OnMouseUp");
		Assert.True(sling.launchSound.isPlaying);
		// Release plays the launch sound and stops the drive sound, and the arrow is gone after
		// the next frame.
		Assert.False(rev.isPlaying);
		Engine.Frame();
		Assert.True(shown == null);

		// One shot is already spent, so a limit of 1 has been reached and the next press kills the
		// ball through its Killable.
		sling.slingshotLimit = 1;
		Engine.Mouse(ball.gameObject, "OnMouseDown");
		Engine.Frame();
		Assert.True(life == null);
	}

	[Fact]
	public void ScoreKeeperChainsAndTimer() { ChainsAndTimer(new GameObject("keeper").AddComponent<ScoreKeeper>()); }

	[Fact]
	public void ScoreKeeperLocalChainsAndTimer() { ChainsAndTimer(new GameObject("keeper").AddComponent<ScoreKeeperLocal>()); }

	/// <summary>
	/// With dynamic, one body tests both keeper types, which share these member names but are not
	/// bound by a common type here.
	/// </summary>
	static void ChainsAndTimer(dynamic keeper) {
		TextMesh score = Text("score"), shadow = Text("shadow", score.transform), timer = Text("timer");
		TextMesh bounce = Text("bounce"), smash = Text("smash");
		keeper.scoreDisplay = score;
		keeper.bonusTimerDisplay = timer;
		keeper.bounceChainDisplay = bounce;
		keeper.smashChainDisplay = smash;
		keeper.AddToBonusTimer(1.23456f);
		Engine.Frame(0);
		// The timer shows three decimals cut off rather than rounded: 1.23456 gives 1.234, not
		// 1.235.
		Assert.Equal("1.234", timer.text);
		keeper.AddBounceChain();
		keeper.AddBounceChain();
		keeper.AddSmashChain();
		keeper.AddPoints(10);
		// The shadow, a child of the score text, mirrors the same score.
		Assert.Equal("60", score.text);
		Assert.Equal("60", shadow.text);
		keeper.SubtractBounceChain(3);
		keeper.SubtractSmashChain(1);
		Assert.Equal("3", bounce.text);
		Assert.Equal("1", smash.text);
		keeper.SubtractBounceChain(1);
		Assert.Equal("2", bounce.text);
		// The first two-second frame leaves the bounce chain at 2; only the next one drops it to
		// 1, and the timer then shows 0.
		Engine.Frame(2);
		Assert.Equal("2", bounce.text);
		Engine.Frame(2);
		Assert.Equal("1", bounce.text);
		Assert.Equal("0", timer.text);
	}

	[Fact]
	public void ScoreKeeperLocalShowsPopupsAndClearsOldOnes() {
		GameObject popup = Engine.Prefab("popup");
		popup.tag = "Popup";
		popup.AddComponent<TextMesh>();
		GameObject old = new GameObject("old") { tag = "Popup" };
		TextMesh score = Text("score"), bounce = Text("bounce");
		ScoreKeeperLocal keeper = new GameObject("keeper").AddComponent<ScoreKeeperLocal>();
		keeper.scorePopup = popup;
		keeper.scoreDisplay = score;
		keeper.bounceChainDisplay = bounce;
		Engine.Frame();
		// Starting the keeper destroys the popups already in the scene.
		Assert.True(old == null);
		keeper.AddToBonusTimer(5);
		keeper.AddBounceChain();
		keeper.AddPoints(7, new Vector3(1, 2, 3));
		keeper.AddPoints(0, Vector3.zero);
		keeper.AddPoints(-3, Vector3.zero);
		// Only the 7-point call made a popup; zero and negative points show none.
		GameObject shown = Assert.Single(GameObject.FindGameObjectsWithTag("Popup"));
		Assert.Equal(new Vector3(1, 2, 3), shown.transform.position);
		Assert.Equal("14", shown.GetComponent<TextMesh>().text);
		// With a bounce chain of 1 the points double: 7 becomes 14, 0 stays 0 and -3 becomes -6,
		// which leaves a score of 8.
		Assert.Equal("8", score.text);
		keeper.ResetMultipliers();
		// The bounce text changes only when UpdateDisplay redraws it, not on ResetMultipliers
		// alone.
		Assert.Equal("2", bounce.text);
		keeper.UpdateDisplay();
		Assert.Equal("1", bounce.text);
	}

	[Fact]
	public void ScoreKeeperGlobalSurvivesALevelLoad() {
		Engine.AddLevel("menu", () => new GameObject("button"));
		Engine.AddLevel("sling", () => new GameObject("ball"));
		new GameObject("global").AddComponent<ScoreKeeperGlobal>();
		new GameObject("other");
		Engine.Frame();
		Application.LoadLevel("sling");
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
		// The load carries the global keeper's object over, removes "other" and builds the sling
		// level's ball.
		Assert.Equal(new[] { "global", "ball" }, Names());
	}
}
