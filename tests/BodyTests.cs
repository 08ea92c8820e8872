using UnityEngine;
using Xunit;

public class BodyTests : SceneTest {
	[Fact]
	public void KillableTakesDamageHealsAndDies() {
		GameObject hit = Engine.Prefab("hit"), death = Engine.Prefab("death"), shard = Engine.Prefab("shard");
		TextMesh label = Text("label");
		GameObject crate = new GameObject("crate") { tag = "Crate" };
		crate.transform.position = new Vector3(1, 0, 2);
		Killable life = crate.AddComponent<Killable>();
		life.hitFX = hit;
		life.deathFX = death;
		life.deathSpawnList = new[] { shard, shard };
		life.healthText = label;
		Engine.Frame();
		life.Damage(4);
		Assert.Equal(6, life.health);
		Assert.Equal(new[] { "label", "hit(Clone)" }, Names());
		life.Damage(-10);
		Assert.Equal(16, life.health);
		Engine.Frame();
		Assert.Equal(10, life.health);
		Assert.Equal("10", label.text);
		life.Damage(10);
		Engine.Frame();
		Assert.True(crate == null);
		Assert.Equal(new[] { "label", "hit(Clone)", "hit(Clone)", "hit(Clone)", "death(Clone)" }, Names());
		Assert.Equal(new[] { "shard(Clone)", "shard(Clone)" }, Names("Crate"));
		Assert.Equal(new Vector3(1, 0, 2), GameObject.FindGameObjectsWithTag("Crate")[0].transform.position);
	}

	[Fact]
	public void AutokillTimerDestroysOnlyOnceRunDown() {
		AutokillTimer timer = new GameObject("fx").AddComponent<AutokillTimer>();
		timer.timer = 0.5f;
		Engine.Frame(0.25f);
		Engine.Frame(0.25f);
		Assert.True(timer != null);
		Engine.Frame(0.25f);
		Assert.True(timer == null);
	}

	[Fact]
	public void FixFollowKeepsItsOffsetAndGoesWithItsSubject() {
		GameObject subject = new GameObject("subject");
		FixFollow follow = new GameObject("follower").AddComponent<FixFollow>();
		follow.subject = subject.transform;
		follow.offset = new Vector3(0, 5, 1);
		subject.transform.position = new Vector3(2, 0, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(2, 5, 1), follow.transform.position);
		Object.Destroy(subject);
		Engine.Frame();
		Assert.True(follow != null);
		Engine.Frame();
		Assert.True(follow == null);
	}

	[Fact]
	public void ConstantScaleGrowsEachFrame() {
		ConstantScale grow = new GameObject("ring").AddComponent<ConstantScale>();
		Engine.Frame();
		Engine.Frame(1);
		Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), grow.transform.localScale);
	}

	[Fact]
	public void BombForcePushesWithinItsRadiusOnSpawn() {
		Rigidbody near = Body("near", -3, 0), far = Body("far", 8, 0);
		new GameObject("bomb").AddComponent<BombForce>();
		Engine.Frame(1);
		Assert.Equal(new Vector3(-300, 0, 0), near.velocity);
		Assert.Equal(Vector3.zero, far.velocity);
	}

	[Fact]
	public void BombForceKilledPushesWhatItFoundAtSpawn() {
		Rigidbody near = Body("near", 3, 0);
		GameObject bomb = new GameObject("bomb");
		BombForce force = bomb.AddComponent<BombForce>();
		force.explodeOnSpawn = false;
		force.proximityPreCheck = true;
		Killable life = bomb.AddComponent<Killable>();
		Engine.Frame(1);
		near.transform.position = new Vector3(20, 0, 0);
		bomb.SendMessage("Kill");
		Engine.Frame(1);
		Assert.Equal(new Vector3(2000, 0, 0), near.velocity);
		Assert.True(life == null);
	}

	[Fact]
	public void BombForceExplode2PushesStoredBodiesStillInRange() {
		Rigidbody near = Body("near", 3, 0), moved = Body("moved", 0, 4);
		GameObject bomb = new GameObject("bomb");
		BombForce force = bomb.AddComponent<BombForce>(), unscanned = bomb.AddComponent<BombForce>();
		force.explodeOnSpawn = unscanned.explodeOnSpawn = false;
		force.explodeOnKill = unscanned.explodeOnKill = false;
		force.proximityPreCheck = true;
		Engine.Frame(1);
		bomb.SendMessage("Kill");
		Engine.Frame(1);
		Assert.Equal(Vector3.zero, near.velocity);
		moved.transform.position = new Vector3(0, 0, 6);
		force.Explode2();
		Engine.Frame(1);
		Assert.Equal(new Vector3(300, 0, 0), near.velocity);
		Assert.Equal(Vector3.zero, moved.velocity);
		near.transform.position = new Vector3(3, 0, 0);
		unscanned.Explode2();
		Engine.Frame(1);
		Assert.Equal(new Vector3(600, 0, 0), near.velocity);
	}

	[Fact]
	public void BumpLauncherLaunchesACopyOncePerArmingDelay() {
		GameObject puck = Engine.Prefab("puck");
		puck.AddComponent<BoxCollider>();
		GameObject pad = new GameObject("pad");
		pad.transform.position = new Vector3(0, 0, 10);
		pad.transform.rotation = Quaternion.Euler(0, 90, 0);
		Collider padCollider = pad.AddComponent<BoxCollider>();
		BumpLauncher bump = pad.AddComponent<BumpLauncher>();
		bump.launchObject = puck.AddComponent<Rigidbody>();
		Rigidbody ball = Body("ball", 0, 8.5f);
		ball.velocity = new Vector3(0, 0, 10);
		Engine.Frame(0.1f);
		Assert.False(padCollider.enabled);
		bump.Launch(Vector3.forward);
		Engine.Frame(0.1f);
		Rigidbody copy = Assert.Single(Object.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[], r => r != ball);
		Assert.Equal(new Vector3(10, 0, 0), copy.velocity);
		Assert.Equal(new Vector3(1, 0, 10), copy.transform.position);
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		Assert.False(padCollider.enabled);
		Engine.Frame(0.1f);
		Assert.True(padCollider.enabled);
	}

	[Fact]
	public void BumpLauncherIgnoresAHierarchyItIsToldTo() {
		GameObject pad = new GameObject("pad");
		BumpLauncher bump = pad.AddComponent<BumpLauncher>();
		bump.launchObject = Engine.Prefab("puck").AddComponent<Rigidbody>();
		Collider padCollider = pad.AddComponent<BoxCollider>();
		Rigidbody ball = Body("ball", 3, 0);
		Body("tail", 3, 0).transform.parent = ball.transform;
		bump.IgnoreColliders(ball.transform, padCollider);
		ball.velocity = new Vector3(-100, 0, 0);
		Engine.Frame(0.03f);
		Assert.Equal(new[] { "pad", "ball", "tail" }, Names());
	}

	[Fact]
	public void AddForceClickPushesAlongX() {
		Rigidbody box = Body("box", 0, 0);
		box.gameObject.AddComponent<AddForceClick>();
		Engine.Frame();
		Engine.Mouse(box.gameObject, "OnMouseDown");
		Engine.Frame(0.01f);
		Assert.Equal(new Vector3(-100, 0, 0), box.velocity);
	}

	[Fact]
	public void HugTerrainStandsOnMaskedTerrainOnly() {
		GameObject ground = new GameObject("ground") { layer = 3 }, roof = new GameObject("roof") { layer = 4 };
		ground.transform.position = new Vector3(0, -10, 0);
		roof.transform.position = new Vector3(0, 20, 0);
		foreach (GameObject slab in new[] { ground, roof }) {
			slab.transform.localScale = new Vector3(100, 2, 100);
			slab.AddComponent<BoxCollider>();
		}
		HugTerrain hug = new GameObject("walker").AddComponent<HugTerrain>();
		hug.transform.position = new Vector3(2, 5, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(2, -9, 3), hug.transform.position);
		hug.transform.position = new Vector3(2, -40, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(2, -9, 3), hug.transform.position);
		hug.transform.position = new Vector3(500, 5, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(500, 5, 0), hug.transform.position);
	}
}
