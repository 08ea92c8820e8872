/*
 * Drives Unity components through Engine, which runs frames, clicks and key presses, and then
 * checks what they did: a button that sends a named message to a target object, text copied down a
 * TextMesh hierarchy, keyboard panning against the main camera's heading, and a click-swap
 * component that remembers its renderer's material. The SceneTest constructor resets Engine before
 * every test, so each test builds its scene from empty objects.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ControlTests : SceneTest {
	[Fact]
	public void ActionButtonSendsItsMessageToTheTarget() {
		Rigidbody near = Body("near", 3, 0);
		GameObject bomb = new GameObject("bomb");
		bomb.AddComponent<BombForce>().explodeOnSpawn = false;
		Killable life = bomb.AddComponent<Killable>();
		GameObject button = new GameObject("button");
		button.AddComponent<BoxCollider>();
		ActionButton action = button.AddComponent<ActionButton>();
		action.triggetObj = bomb;
		action.actionMessage = "Explode";
		Engine.Frame();
		// The first frame runs the components' start-up before the click. The bomb is kept from
		// exploding on spawn, so it explodes only when the button sends "Explode" and a further
		// one-second frame runs, which pushes the body at (3, 0, 0).
		Engine.Mouse(button, "OnMouseDown");
		Engine.Frame(1);
		Assert.Equal(new Vector3(300, 0, 0), near.velocity);
		action.actionMessage = "Kill";
		Engine.Mouse(button, "OnMouseDown");
		Engine.Frame();
		Assert.True(life == null);
		// The plain body has no Kill handler, so this send logs a missing-receiver error as the
		// newest log entry.
		action.triggetObj = near.gameObject;
		Engine.Mouse(button, "OnMouseDown");
		Assert.Equal("Error: SendMessage Kill has no receiver!", Engine.Logs[^1]);
	}

	[Fact]
	public void TextMeshPropagateTextPassesDownEachFrameOrOnSync() {
		TextMesh top = Text("top"), child = Text("child", top.transform), grandchild = Text("grandchild", child.transform);
		TextMeshPropagateText propagate = top.gameObject.AddComponent<TextMeshPropagateText>();
		Engine.Frame();
		top.text = "Score";
		top.fontSize = 40;
		Engine.Frame();
		Assert.Equal(("Score", 40), (grandchild.text, grandchild.fontSize));
		// With autoSync off, frames stop copying the text, and SyncText copies it on demand down
		// to the grandchild.
		propagate.autoSync = false;
		top.text = "Again";
		Engine.Frame();
		Assert.Equal("Score", child.text);
		propagate.SyncText();
		Assert.Equal("Again", grandchild.text);
	}

	[Fact]
	public void WASDPanMovesWithHeldKeysAndTheCamerasHeading() {
		GameObject eye = new GameObject("camera") { tag = "MainCamera" };
		eye.AddComponent<Camera>();
		eye.transform.rotation = Quaternion.Euler(0, 90, 0);
		WASDPan pan = new GameObject("rig").AddComponent<WASDPan>();
		pan.panSpeed = 2;
		pan.relativeToCamera = false;
		Engine.Press("w");
		Engine.Press("a");
		// Here the camera is ignored: w adds +z and a adds -x at 2 units per second, so half a
		// second gives (-1, 0, 1).
		Engine.Frame(0.5f);
		Assert.Equal(new Vector3(-1, 0, 1), pan.transform.position);
		Engine.Press("s");
		// Held together, w and s cancel, which leaves only a's -1 on x.
		Engine.Frame(0.5f);
		Assert.Equal(new Vector3(-2, 0, 1), pan.transform.position);
		Engine.Release("a");
		Engine.Release("s");
		pan.relativeToCamera = true;
		// Relative to a camera yawed 90 degrees, w points along +x, so x goes back from -2 to -1.
		Engine.Frame(0.5f);
		Assert.Equal(new Vector3(-1, 0, 1), pan.transform.position);
	}

	[Fact]
	public void MaterialClickSwapKeepsItsRenderersOwnMaterial() {
		Renderer mine = new GameObject("tile").AddComponent<Renderer>();
		mine.gameObject.AddComponent<MaterialClickSwap>();
		Engine.Frame();
		// orgMaterial is private, so reflection reads it to check that it holds the same object
		// the renderer's material property returns.
		object kept = typeof(MaterialClickSwap).GetField("orgMaterial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mine.GetComponent<MaterialClickSwap>());
		Assert.Same(mine.material, kept);
	}
}
