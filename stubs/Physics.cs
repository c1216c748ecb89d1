// Engine stand-in (not the engine): plain physics. Colliders are boxes aligned to the world axes
// (rotation ignored) of a size and centre that the host sets; see shared/standin.md.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		// host side: the box around the object's position
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 min => transform.position + center - size / 2;
		internal Vector3 max => transform.position + center + size / 2;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; !(t is null); t = t.parent) {
					Rigidbody r = t.gameObject.rigidbody;
					if (r) {
						return r;
					}
				}
				return null;
			}
		}
	}

	public class ControllerColliderHit {
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 moveDirection;
		public Vector3 point;
	}

	public class CharacterController : Collider {
		public bool isGrounded;
		public Vector3 velocity;

		// Moves along y, then x, then z, each stopped at the face of a solid collider in the way.
		public void Move(Vector3 motion) {
			if (!enabled) {
				return;
			}
			Vector3 start = transform.position;
			List<Collider> hits = new List<Collider>();
			isGrounded = false;
			foreach (int axis in new[] { 1, 0, 2 }) {
				float d = motion[axis];
				if (d == 0) {
					continue;
				}
				Vector3 lo = min, hi = max;
				List<KeyValuePair<Collider, float>> stops = new List<KeyValuePair<Collider, float>>();
				foreach (Collider c in Physics.Solids()) {
					if (c == this || Physics.Within(c.transform, transform) || Physics.Ignored(gameObject.layer, c.gameObject.layer)
						|| !Physics.Overlap(lo, hi, c.min, c.max, axis)) {
						continue;
					}
					// a collider already entered deeper than the skin is passed through
					float stop = d < 0 ? c.max[axis] - lo[axis] : c.min[axis] - hi[axis];
					if (d < 0 ? stop > d && stop <= Physics.skin : stop < d && stop >= -Physics.skin) {
						stops.Add(new KeyValuePair<Collider, float>(c, stop));
						d = stop;
					}
				}
				if (axis == 1 && d < 0 && lo.y + d <= 0) {
					d = -lo.y;
					isGrounded = true;
				}
				foreach (KeyValuePair<Collider, float> s in stops) {
					if (Math.Abs(s.Value - d) < 1e-5f) {
						hits.Add(s.Key);
						isGrounded |= axis == 1 && motion.y < 0;
					}
				}
				Vector3 step = Vector3.zero;
				step[axis] = d;
				transform.position += step;
			}
			velocity = (transform.position - start) / Time.deltaTime;
			foreach (Collider c in hits) {
				ControllerColliderHit hit = new ControllerColliderHit {
					gameObject = c.gameObject, collider = c, rigidbody = c.attachedRigidbody,
					moveDirection = motion.normalized, point = transform.position
				};
				Engine.Call(gameObject, "OnControllerColliderHit", hit, true);
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		public float drag;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }

		// Falls with gravity, moves by its velocity, rests on a solid collider or the floor below.
		internal void Step(float dt) {
			if (isKinematic) {
				return;
			}
			velocity.y -= 9.81f * dt;
			Collider own = gameObject.collider;
			Vector3 lo = own ? own.min : transform.position, hi = own ? own.max : transform.position;
			Vector3 move = velocity * dt;
			float floor = 0;
			foreach (Collider c in Physics.Solids()) {
				if (c.transform.Root() != transform.Root() && c.max.y <= lo.y + Physics.skin && Physics.Overlap(lo + move, hi + move, c.min, c.max, 1)) {
					floor = Math.Max(floor, c.max.y);
				}
			}
			if (lo.y + move.y < floor) {
				move.y = floor - lo.y;
				velocity.y = 0;
			}
			transform.position += move;
			velocity = velocity * Math.Max(0, 1 - drag * dt);
		}
	}

	// Torque and rpm only: motor torque spins the wheel up, brake torque slows it to a stop.
	public class WheelCollider : Component {
		public float motorTorque, brakeTorque, steerAngle, rpm;

		internal void Step(float dt) {
			rpm += motorTorque * dt;
			float slow = brakeTorque * dt;
			rpm = Math.Abs(rpm) <= slow ? 0 : rpm - Math.Sign(rpm) * slow;
		}
	}

	public class Camera : Behaviour {
		public const float width = 800, height = 600;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		// A ray through that pixel of an 800 x 600 screen with a 60 degree view.
		public Ray ScreenPointToRay(Vector3 pixel) {
			float k = (float)Math.Tan(Math.PI / 6) / (height / 2);
			Vector3 local = new Vector3((pixel.x - width / 2) * k, (pixel.y - height / 2) * k, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public static class Physics {
		internal const float skin = 0.08f;
		static HashSet<int> ignored = new HashSet<int>();

		static int Key(int a, int b) => Math.Min(a, b) * 32 + Math.Max(a, b);

		public static void IgnoreLayerCollision(int a, int b, bool ignore) {
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		internal static bool Ignored(int a, int b) => ignored.Contains(Key(a, b));
		internal static void Reset() { ignored.Clear(); }

		internal static IEnumerable<Collider> Solids() {
			foreach (Collider c in Engine.All<Collider>()) {
				if (c.enabled && !c.isTrigger) {
					yield return c;
				}
			}
		}

		// t is o or one of its children
		internal static bool Within(Transform t, Transform o) {
			for (; !(t is null); t = t.parent) {
				if (t == o) {
					return true;
				}
			}
			return false;
		}

		// The boxes overlap on every axis but the one skipped.
		internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int skip = -1) {
			for (int i = 0; i < 3; i++) {
				if (i != skip && (aMin[i] >= bMax[i] || aMax[i] <= bMin[i])) {
					return false;
				}
			}
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance);

		// The nearest collider that the ray enters within distance; one it starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in Solids()) {
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				Vector3 lo = c.min, hi = c.max;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(d[i]) < 1e-7f) {
						if (origin[i] < lo[i] || origin[i] > hi[i]) far = float.NegativeInfinity;
						continue;
					}
					float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
					if (Math.Min(t1, t2) > near) {
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (axis < 0 || near < 0 || near > far || near > distance || (found && near >= hit.distance)) {
					continue;
				}
				Vector3 n = Vector3.zero;
				n[axis] = d[axis] > 0 ? -1 : 1;
				hit = new RaycastHit { point = origin + d * near, normal = n, distance = near, collider = c };
				found = true;
			}
			return found;
		}
	}
}
