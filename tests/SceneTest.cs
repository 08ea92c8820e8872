using System.Linq;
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

	// a unit box with a rigidbody
	protected static Rigidbody Body(string name, float x, float z) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		g.AddComponent<BoxCollider>();
		return g.AddComponent<Rigidbody>();
	}

	protected static string[] Names(string tag = "Untagged") => GameObject.FindGameObjectsWithTag(tag).Select(g => g.name).ToArray();
}

// counts the collisions that reach its object
public class Hits : MonoBehaviour {
	public int count;
	void OnCollisionEnter(Collision collision) { count++; }
}
