// Stand-in for the engine's camera, renderer, sound and text components: they hold state and draw
// or play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera mainCamera => Engine.Scene().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null);

		// orthographic, one unit a pixel
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * position;
	}

	public class Material {
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) => scales[propertyName];
		public Vector2 GetTextureOffset(string propertyName) => offsets[propertyName];
	}

	public class Renderer : Component {
		Material own;
		public Material material => own ??= new Material();
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextMesh : Component {
		public string text;
		public int fontSize;
	}
}
