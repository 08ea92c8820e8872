using UnityEngine;
using Xunit;

// the stand-in's scene is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest {
	protected SceneTest() { Engine.Reset(); }

	// an object with a text mesh, optionally a child of another
	protected static TextMesh Text(string name, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g.AddComponent<TextMesh>();
	}
}
