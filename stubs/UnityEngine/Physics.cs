// Stand-in for the engine's physics: no gravity and no collision response, only the plain steps
// that src/ rests on (forces, moves, box overlaps, enter messages, raycasts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		internal Vector3 force;
		public void AddForce(Vector3 force) { this.force += force; }
	}

	// an axis-aligned box: position +- localScale * size / 2
	public class Collider : Component {
		public bool enabled = true;
		internal virtual Vector3 Size => new Vector3(1, 1, 1);
		Vector3 Half => Vector3.Scale(transform.localScale, Size) / 2;
		internal float[] Min => Axes(transform.position - Half);
		internal float[] Max => Axes(transform.position + Half);
		static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

		internal bool Holds(float[] p) => Enumerable.Range(0, 3).All(i => Min[i] <= p[i] && p[i] <= Max[i]);

		// how far along the ray it enters the box, or -1
		internal float Enter(Ray ray) {
			float[] o = Axes(ray.origin), d = Axes(ray.direction), lo = Min, hi = Max;
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : -1;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Size => size;
	}

	public class Collision { }

	public static class Physics {
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Engine.Scene().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			float[] p = { position.x, position.y, position.z };
			return Colliders().Where(c => Math.Sqrt(Enumerable.Range(0, 3).Sum(i => Math.Pow(p[i] - Math.Clamp(p[i], c.Min[i], c.Max[i]), 2))) <= radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Holds(new[] { ray.origin.x, ray.origin.y, ray.origin.z })) continue;
				float t = c.Enter(ray);
				if (t >= 0 && t <= distance && t < nearest) {
					nearest = t;
					hitInfo.point = ray.origin + ray.direction * t;
				}
			}
			return nearest <= distance;
		}

		// the frame's physics step: forces, moves, then OnCollisionEnter for each new overlap
		internal static void Step() {
			foreach (Rigidbody r in Engine.Scene().SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) {
				r.velocity += r.force / r.mass * Time.deltaTime;
				r.force = Vector3.zero;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if ((a.rigidbody == null && b.rigidbody == null) || ignored.Contains((a, b))) continue;
					if (!Enumerable.Range(0, 3).All(k => a.Min[k] <= b.Max[k] && b.Min[k] <= a.Max[k])) continue;
					now.Add((a, b));
					now.Add((b, a));
					if (touching.Contains((a, b))) continue;
					a.gameObject.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
				}
			}
			touching = now;
		}
	}
}
