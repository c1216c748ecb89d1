// Engine stand-in (not the engine): objects, components, the transform hierarchy, messages, and
// the animation, audio, render and GUI pieces that the scripts call (see shared/standin.md).
// No rendering and no assets: a texture, clip or sound is a named placeholder.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum KeyCode { C, E, F, LeftShift, Alpha1, Alpha2, Alpha3, Alpha4 }

	public class Object {
		string objectName;
		// a component's name is its object's
		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		// A destroyed object, or a component of one, compares equal to null.
		internal virtual bool alive => true;
		public static implicit operator bool(Object o) => !(o is null) && o.alive;
		public static bool operator ==(Object a, Object b) {
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// This prints only the name, whereas Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = Engine.Clone((GameObject)original);
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public static void Destroy(Object obj) {
			// Only GameObjects are queued for removal; destroying a component does nothing here,
			// whereas Unity removes it.
			if (obj is GameObject go) {
				Engine.dying.Add(go);
			}
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal override bool alive => !destroyed;

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public bool CompareTag(string t) => tag == t;
		public Component[] GetComponents() => components.ToArray();
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : Component {
			foreach (Component c in t.gameObject.components) {
				if (c is T tc) {
					found.Add(tc);
				}
			}
			foreach (Transform child in t.children) {
				Collect(child, found);
			}
		}

		public void SendMessage(string method) => SendMessage(method, null);

		public void SendMessage(string method, object value) {
			if (!Engine.Call(this, method, value, false)) {
				Console.WriteLine("SendMessage " + method + " has no receiver!");
			}
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
		public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal override bool alive => gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => gameObject.renderer;
		public GUIText guiText => GetComponent<GUIText>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string method) => gameObject.SendMessage(method);

		// A clone's component: a copy of this one's fields, bound to the clone.
		internal virtual Component CopyTo(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Transform : Component {
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform p) {
			parentT = p;
			p.children.Add(this);
		}

		public Vector3 position {
			// Parent scale is ignored here, so a child's world position uses only the parent's
			// position and rotation, whereas Unity also applies the parent's scale.
			get { return parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation {
			get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.gameObject.name == part);
				if (t is null) {
					return null;
				}
			}
			return t;
		}

		public void Translate(Vector3 v) { position += rotation * v; }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public Vector3 TransformDirection(Vector3 v) => rotation * v;
		internal Transform Root() => parentT is null ? this : parentT.Root();

		internal override Component CopyTo(GameObject go) => throw new InvalidOperationException();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<IEnumerator> coroutines = new List<IEnumerator>();

		// Runs the named IEnumerator method a step a frame, from the frame loop's coroutine phase.
		public void StartCoroutine(string method) {
			// No step runs inside this call; the body first runs up to a yield in the next frame's
			// coroutine pass, whereas Unity runs it up to its first yield at once.
			coroutines.Add((IEnumerator)GetType().GetMethod(method, Engine.Any).Invoke(this, null));
		}

		internal override Component CopyTo(GameObject go) {
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(go);
			m.started = false;
			m.coroutines = new List<IEnumerator>();
			return m;
		}
	}

	public class Texture : Object {
		public Texture(string name) { this.name = name; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1);
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared;
		public Material material {
			get { return shared ?? (shared = new Material()); }
			set { shared = value; }
		}
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public Color startColor, endColor;
		public void SetPosition(int index, Vector3 p) { positions[index] = p; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public AudioClip lastPlayed;
		public void Play() { lastPlayed = clip; }
		public void PlayOneShot(AudioClip c) { lastPlayed = c; }
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class CharacterJoint : Component {
		public Rigidbody connectedBody;
	}

	public class AnimationState {
		public string name;
		public WrapMode wrapMode;
		public int layer;
		public float speed = 1;
		public AnimationBlendMode blendMode;
		public Transform mixingTransform;
		public float time;
		public bool playing;
		public void AddMixingTransform(Transform t) { mixingTransform = t; }
	}

	// A clip comes into being on first use of its name and lasts 1 s.
	public class Animation : Behaviour {
		public WrapMode wrapMode;
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] {
			get {
				if (!states.TryGetValue(clip, out AnimationState s)) {
					states[clip] = s = new AnimationState { name = clip };
				}
				return s;
			}
		}

		// The clip becomes the one playing on its layer; a clip already playing goes on.
		public void Play(string clip) {
			AnimationState s = this[clip];
			foreach (AnimationState o in states.Values) {
				if (o != s && o.layer == s.layer) {
					o.playing = false;
				}
			}
			if (!s.playing) {
				s.playing = true;
				s.time = 0;
			}
		}

		/// <summary>
		/// This switches at once with no blending, whereas Unity fades over 0.3 s by default.
		/// </summary>
		public void CrossFade(string clip) { Play(clip); }
		public List<string> Playing() => new List<AnimationState>(states.Values).FindAll(s => s.playing).ConvertAll(s => s.name);
		public bool IsPlaying(string clip) => states.TryGetValue(clip, out AnimationState s) && s.playing;

		public void Stop() {
			foreach (AnimationState s in states.Values) {
				s.playing = false;
			}
		}

		internal void Advance(float dt) {
			foreach (AnimationState s in states.Values) {
				if (s.playing) {
					s.time += dt * Math.Abs(s.speed);
					if (s.wrapMode == WrapMode.Once && s.time >= 1) {
						s.playing = false;
					}
				}
			}
		}

		internal override Component CopyTo(GameObject go) {
			Animation a = (Animation)base.CopyTo(go);
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	// Fed by the host; a Down or an Up is true in the one frame after the press or the release.
	public static class Input {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Vector3 mousePosition;

		public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
		public static bool GetButtonDown(string button) => down.Contains(button);
		public static bool GetButtonUp(string button) => up.Contains(button);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
		public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
		public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);
		public static bool GetMouseButtonUp(int button) => up.Contains("Mouse" + button);

		// host side
		public static void Press(string name) { if (held.Add(name)) down.Add(name); }
		public static void Release(string name) { if (held.Remove(name)) up.Add(name); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		internal static void Reset() {
			axes.Clear();
			held.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		// No browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class GUILayout {
		public static List<string> labels = new List<string>(), buttons = new List<string>();
		internal static HashSet<string> clicked = new HashSet<string>();

		public static void Label(string text) { labels.Add(text); }

		// True in the frame after the host clicked the button with that text.
		public static bool Button(string text) {
			buttons.Add(text);
			return clicked.Contains(text);
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }

		// host side
		public static void Click(string text) { clicked.Add(text); }
	}
}
