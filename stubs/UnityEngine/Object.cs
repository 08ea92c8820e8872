// Stand-in for the engine's object model: scene objects, components, messages and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		internal bool destroyed;
		internal virtual bool Dead => destroyed;

		// a destroyed object equals null
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.Dead;
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => base.Equals(other);
		public override int GetHashCode() => base.GetHashCode();

		internal virtual void Vanish() { destroyed = true; }

		public static Object Instantiate(Object original) => Instantiate(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (Vector3?)position, rotation);

		static Object Instantiate(Object original, Vector3? position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject copy = (original as GameObject ?? ((Component)original).gameObject).Copy(null);
			if (position != null) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			foreach (MonoBehaviour m in copy.Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) m.Wake();
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		public static void Destroy(Object obj) { if (obj != null) Engine.doomed.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj != null) obj.Vanish(); }

		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = Engine.Scene().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).keep = true; }
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool prefab, keep;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		internal bool InScene => !Dead && (transform.parentTransform == null ? !prefab : transform.parentTransform.gameObject.InScene);
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		internal override void Vanish() { foreach (GameObject g in Tree()) g.destroyed = true; }

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
			return copy;
		}

		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		// public strings and arrays start empty, as a scene leaves them
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) received |= m.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			foreach (GameObject g in Tree().ToList()) g.SendMessage(methodName, null, options);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal override bool Dead => destroyed || gameObject.Dead;

		internal override void Vanish() {
			destroyed = true;
			gameObject.components.Remove(this);
		}

		internal virtual Component CopyTo(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal void Wake() {
			awoken = true;
			Call("Awake", null);
		}

		internal override Component CopyTo(GameObject owner) {
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(owner);
			m.awoken = m.started = false;
			return m;
		}

		// finds a script's method by name, whatever its access, with no parameter or one
		internal bool Call(string name, object value) {
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (method != null) {
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
					return true;
				}
			}
			return false;
		}
	}

	public class Transform : Component, IEnumerable {
		Vector3 worldPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		// children move with their parent
		public Vector3 position {
			get => worldPosition;
			set {
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children) child.position += delta;
			}
		}

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public IEnumerator GetEnumerator() => children.Where(c => c != null).ToList().GetEnumerator();
	}
}
