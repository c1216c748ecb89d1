// Engine stand-in (not the engine), host side: the scene, prefabs, the frame loop and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> dying = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static GameObject underMouse;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Exceptions that scripts threw, as the engine's console would show them.
		public static List<string> errors = new List<string>();

		// Empties the scene, the input and the time.
		public static void Reset() {
			objects.Clear();
			dying.Clear();
			touching.Clear();
			errors.Clear();
			underMouse = null;
			Time.time = 0;
			Input.Reset();
			Physics.Reset();
			Random.Reset();
			GUILayout.clicked.Clear();
			GUILayout.labels.Clear();
			GUILayout.buttons.Clear();
		}

		// Keeps the object and its children out of the scene, as Instantiate's original only.
		public static void MakePrefab(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
				objects.Remove(t.gameObject);
			}
		}

		internal static GameObject Clone(GameObject src) {
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (!(c is Transform)) {
					go.components.Add(c.CopyTo(go));
				}
			}
			foreach (Transform child in src.transform.children) {
				Clone(child.gameObject).transform.Attach(go.transform);
			}
			return go;
		}

		public static IEnumerable<T> All<T>() where T : Component {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is T t) {
						yield return t;
					}
				}
			}
		}

		static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
				}
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls the method by name on each script of the object; false when none has it.
		internal static bool Call(GameObject go, string name, object arg, bool enabledOnly) {
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour s && (s.enabled || !enabledOnly)) {
					found |= CallScript(s, name, arg);
				}
			}
			return found;
		}

		// Calls the method by name on one script; false when it has none.
		static bool CallScript(MonoBehaviour s, string name, object arg = null) {
			MethodInfo m = Method(s.GetType(), name);
			if (m == null) {
				return false;
			}
			try {
				m.Invoke(s, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Report(s, name, e.InnerException);
			}
			return true;
		}

		static void Report(MonoBehaviour s, string where, Exception e) {
			string line = e.GetType().Name + " in " + s.GetType().Name + "." + where + ": " + e.Message;
			errors.Add(line);
			Console.WriteLine(line);
		}

		static void Each(string name) {
			foreach (MonoBehaviour s in All<MonoBehaviour>()) {
				if (s.enabled && s.started) {
					CallScript(s, name);
				}
			}
		}

		// One frame: time, Start, rigidbodies, triggers, mouse, Update, coroutines, OnGUI, destroyed
		// objects leave, Down and Up flags reset.
		public static void Step(float dt) {
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour s in All<MonoBehaviour>()) {
				if (s.enabled && !s.started) {
					s.started = true;
					CallScript(s, "Start");
				}
			}
			foreach (Rigidbody r in All<Rigidbody>()) {
				r.Step(dt);
			}
			foreach (WheelCollider w in All<WheelCollider>()) {
				w.Step(dt);
			}
			Triggers();
			Mouse();
			Each("Update");
			foreach (MonoBehaviour s in All<MonoBehaviour>()) {
				foreach (IEnumerator c in s.coroutines.ToArray()) {
					try {
						if (!c.MoveNext()) {
							s.coroutines.Remove(c);
						}
					} catch (Exception e) {
						s.coroutines.Remove(c);
						Report(s, "coroutine", e);
					}
				}
			}
			foreach (Animation a in All<Animation>()) {
				if (a.enabled) {
					a.Advance(dt);
				}
			}
			GUILayout.labels.Clear();
			GUILayout.buttons.Clear();
			Each("OnGUI");
			GUILayout.clicked.Clear();
			foreach (GameObject go in dying) {
				if (!go.destroyed) {
					go.transform.parent = null;
					foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
						t.gameObject.destroyed = true;
						objects.Remove(t.gameObject);
					}
				}
			}
			dying.Clear();
			Input.EndFrame();
		}

		// Enter, Stay and Exit for each pair of overlapping colliders on two objects, one a trigger.
		static void Triggers() {
			List<Collider> cols = new List<Collider>();
			List<Vector3> lo = new List<Vector3>(), hi = new List<Vector3>();
			foreach (Collider c in All<Collider>()) {
				if (c.enabled) {
					cols.Add(c);
					lo.Add(c.min);
					hi.Add(c.max);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Physics.Overlap(lo[i], hi[i], lo[j], hi[j])) {
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in now) {
				string name = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Pair(a, b, name);
			}
			foreach ((Collider a, Collider b) in touching) {
				if (!now.Contains((a, b))) {
					Pair(a, b, "OnTriggerExit");
				}
			}
			touching = now;
		}

		static void Pair(Collider a, Collider b, string name) {
			if (a) Call(a.gameObject, name, b, true);
			if (b) Call(b.gameObject, name, a, true);
		}

		// OnMouseOver for the collider under the mouse, OnMouseExit for the one it leaves.
		static void Mouse() {
			Camera cam = Camera.main;
			GameObject over = null;
			if (cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1000)) {
				over = hit.collider.gameObject;
			}
			if (underMouse && underMouse != over) {
				Call(underMouse, "OnMouseExit", null, true);
			}
			underMouse = over;
			if (over) {
				Call(over, "OnMouseOver", null, true);
			}
		}
	}
}
