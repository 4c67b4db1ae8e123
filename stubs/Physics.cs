// Stands in for the Unity engine's 2D physics, plainly: boxes without rotation, gravity and
// velocity, contact messages, and a push-out of bodies from static boxes in place of a solver.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public class PhysicsMaterial2D : Object {
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public float mass = 1;
		public float angularVelocity;
		public bool isKinematic;
		public bool fixedAngle;
		public RigidbodyInterpolation2D interpolation;

		public void AddForce(Vector2 force) {
			velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	/// <summary>Its box is size times the object's world scale, around the object's position.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public struct ContactPoint2D {
		public Vector2 point;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Transform transform;
		public Rigidbody2D rigidbody;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider;
		}
	}

	public static class Physics2D {
		static HashSet<int> ignored = new HashSet<int>();
		internal static HashSet<Tuple<BoxCollider2D, BoxCollider2D>> contacts = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();

		/// <summary>For the host: the project's layer matrix.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) {
			ignored.Add(layer1 * 32 + layer2);
			ignored.Add(layer2 * 32 + layer1);
		}

		/// <summary>Hits a solid box, other than one holding the origin, that overlaps the box moved by direction times distance.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance) {
			Vector2 moved = origin + direction * distance;
			foreach (BoxCollider2D c in Colliders()) {
				Vector2 origin_depth = Overlap(c, origin, Vector2.zero), depth = Overlap(c, moved, size / 2);
				if (!c.isTrigger && (origin_depth.x < 0 || origin_depth.y < 0) && depth.x > 0 && depth.y > 0) return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D();
		}

		static List<BoxCollider2D> Colliders() {
			List<BoxCollider2D> list = new List<BoxCollider2D>();
			foreach (GameObject go in Engine.objects) {
				if (go.live) foreach (Component c in go.components) if (c is BoxCollider2D && ((BoxCollider2D) c).enabled) list.Add((BoxCollider2D) c);
			}
			return list;
		}

		static Vector2 Half(BoxCollider2D c) {
			Vector3 s = c.transform.lossyScale;
			return new Vector2(Math.Abs(c.size.x * s.x) / 2, Math.Abs(c.size.y * s.y) / 2);
		}

		/// <summary>How far c's box reaches into the box at center with half extents half, on each axis.</summary>
		static Vector2 Overlap(BoxCollider2D c, Vector2 center, Vector2 half) {
			Vector2 p = c.transform.position;
			Vector2 h = Half(c);
			return new Vector2(h.x + half.x - Math.Abs(p.x - center.x), h.y + half.y - Math.Abs(p.y - center.y));
		}

		static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b) {
			return Overlap(a, b.transform.position, Half(b));
		}

		static Rigidbody2D Body(Component c) {
			for (Transform t = c.transform; t; t = t.parent) {
				if (t.rigidbody2D) return t.rigidbody2D;
			}
			return null;
		}

		static bool Apart(Component a, Component b) {
			return ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer);
		}

		internal static void Step() {
			List<BoxCollider2D> all = Colliders();
			float dt = Time.fixedDeltaTime;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody2D))) {
				Rigidbody2D body = (Rigidbody2D) o;
				if (body.isKinematic) continue;
				body.velocity += new Vector2(0, -9.81f) * (body.gravityScale * dt);
				body.transform.position += (Vector3) (body.velocity * dt);
				// A solid box of the body is pushed out of a solid box without a body, the short way.
				foreach (BoxCollider2D c in all) {
					if (c.isTrigger || Body(c) != body) continue;
					foreach (BoxCollider2D s in all) {
						if (s.isTrigger || Body(s) || Apart(c, s)) continue;
						Vector2 depth = Overlap(c, s);
						if (depth.x <= 0 || depth.y <= 0) continue;
						Vector3 pos = body.transform.position;
						if (depth.x < depth.y) {
							pos.x += c.transform.position.x < s.transform.position.x ? -depth.x : depth.x;
							body.velocity.x = 0;
						} else {
							pos.y += c.transform.position.y < s.transform.position.y ? -depth.y : depth.y;
							body.velocity.y = 0;
						}
						body.transform.position = pos;
					}
				}
			}
			// Boxes that overlap or touch, at least one with a body and not both on the same one.
			HashSet<Tuple<BoxCollider2D, BoxCollider2D>> now = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Rigidbody2D a = Body(all[i]), b = Body(all[j]);
					Vector2 depth = Overlap(all[i], all[j]);
					if ((a || b) && a != b && !Apart(all[i], all[j]) && depth.x >= 0 && depth.y >= 0) now.Add(Tuple.Create(all[i], all[j]));
				}
			}
			foreach (Tuple<BoxCollider2D, BoxCollider2D> p in now) {
				if (p.Item1.isTrigger || p.Item2.isTrigger) Send(p, contacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else if (!contacts.Contains(p)) Send(p, "OnCollisionEnter2D");
			}
			foreach (Tuple<BoxCollider2D, BoxCollider2D> p in contacts) {
				if (!now.Contains(p) && p.Item1 && p.Item2) Send(p, p.Item1.isTrigger || p.Item2.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			}
			contacts = now;
		}

		static void Send(Tuple<BoxCollider2D, BoxCollider2D> p, string message) {
			if (message.StartsWith("OnTrigger")) {
				p.Item1.gameObject.SendMessage(message, p.Item2);
				p.Item2.gameObject.SendMessage(message, p.Item1);
				return;
			}
			Vector2 a = p.Item1.transform.position, b = p.Item2.transform.position, ha = Half(p.Item1), hb = Half(p.Item2);
			// The contact point is the middle of the overlap.
			Vector2 point = new Vector2((Math.Max(a.x - ha.x, b.x - hb.x) + Math.Min(a.x + ha.x, b.x + hb.x)) / 2, (Math.Max(a.y - ha.y, b.y - hb.y) + Math.Min(a.y + ha.y, b.y + hb.y)) / 2);
			p.Item1.gameObject.SendMessage(message, Collide(p.Item2, point));
			p.Item2.gameObject.SendMessage(message, Collide(p.Item1, point));
		}

		static Collision2D Collide(BoxCollider2D other, Vector2 point) {
			return new Collision2D { gameObject = other.gameObject, transform = other.transform, rigidbody = Body(other), contacts = new ContactPoint2D[] { new ContactPoint2D { point = point } } };
		}
	}
}
