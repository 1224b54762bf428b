// A plain stand-in for the Unity engine's physics: colliders as upright boxes and capsules, gravity on
// each Rigidbody, push-out from the BoxColliders that have no Rigidbody and between capsules, and rays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public Vector3 center;

		internal virtual Vector3 half { get { return new Vector3(); } }
		internal Vector3 mid { get { return transform.position + center; } }

		// The distance along d at which the ray enters; a collider that holds the origin is not hit.
		internal float hit(Vector3 o, Vector3 d) {
			Vector3 m = mid, h = half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0f) {
					if (Mathf.Abs(o[i] - m[i]) > h[i]) return Mathf.Infinity;
					continue;
				}
				float a = (m[i] - h[i] - o[i]) / d[i], b = (m[i] + h[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(a, b));
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			if (this is CapsuleCollider) {
				float x = o.x - m.x, z = o.z - m.z, dd = d.x * d.x + d.z * d.z, dx = x * d.x + z * d.z, c = x * x + z * z - h.x * h.x;
				float disc = dx * dx - dd * c;
				if (disc < 0f || (dd == 0f && c > 0f)) return Mathf.Infinity;
				if (dd > 0f) {
					near = Mathf.Max(near, (-dx - Mathf.Sqrt(disc)) / dd);
					far = Mathf.Min(far, (-dx + Mathf.Sqrt(disc)) / dd);
				}
			}
			return near <= far && near >= 0f ? near : Mathf.Infinity;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override Vector3 half { get { return size * 0.5f; } }
	}

	// Upright, as a mob's capsule stands.
	public class CapsuleCollider : Collider {
		public float height = 2f;
		public float radius = 0.5f;

		internal override Vector3 half { get { return new Vector3(radius, Mathf.Max(height / 2f, radius), radius); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	public class Collision {
		public ContactPoint[] contacts;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		private static List<Collider> colliders() { return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().ToList(); }

		// Like Unity's default, it passes over the "Ignore Raycast" layer.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (Collider c in colliders().Where(c => c.gameObject.layer != 2)) {
				float t = c.hit(origin, d);
				if (t < Mathf.Infinity && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance)) {
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = origin + d * t;
				}
			}
			return hitInfo.collider != null;
		}

		// One fixed step: gravity, motion, push-out from the static boxes (and a capsule from the other capsules),
		// floor friction, OnCollisionStay.
		internal static void step() {
			List<Collider> all = colliders();
			List<Collider> walls = all.Where(c => c is BoxCollider && c.rigidbody == null).ToList();
			foreach (Collider c in all.Where(c => c.rigidbody != null)) {
				Rigidbody body = c.rigidbody;
				body.velocity.y -= 9.81f * Time.deltaTime;
				c.transform.position += body.velocity * Time.deltaTime;
				List<ContactPoint> contacts = new List<ContactPoint>();
				foreach (Collider wall in c is CapsuleCollider ? walls.Concat(all.Where(o => o is CapsuleCollider && o != c)) : walls) {
					Vector3 d = c.mid - wall.mid, p = c.half + wall.half;
					int axis = 0;
					for (int i = 0; i < 3; i++) {
						p[i] -= Mathf.Abs(d[i]);
						if (p[i] < p[axis]) axis = i;
					}
					if (p[axis] <= 0f) continue;
					ContactPoint contact = new ContactPoint();
					contact.normal[axis] = d[axis] < 0f ? -1f : 1f;
					c.transform.position += contact.normal * p[axis];
					body.velocity -= contact.normal * Mathf.Min(0f, Vector3.Dot(body.velocity, contact.normal));
					if (axis == 1) {
						body.velocity.x *= 0.8f;
						body.velocity.z *= 0.8f;
					}
					contacts.Add(contact);
				}
				if (contacts.Count == 0) continue;
				Collision collision = new Collision();
				collision.contacts = contacts.ToArray();
				c.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.send("OnCollisionStay", collision));
			}
		}
	}
}
