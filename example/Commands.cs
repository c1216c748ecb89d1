/*
 * Runs one typed command line against the scene. Text after '#' is dropped, and the rest is split
 * on spaces and tabs into words. It feeds keys, axes, mouse and GUI clicks to the input, moves or
 * messages objects found by name, advances time in 0.02 s frames through Engine.Step, and prints
 * object or GUI state. Unknown names and commands, unparsable numbers and missing words print an
 * "error:" line instead of escaping.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The host's part: plays the scene on typed commands, one a line (see shared/jobs.md).
public static class Commands {
	const float frame = 0.02f;
	static readonly string[] buttons = { "Jump", "Fire2", "Mouse0", "Mouse1" };

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
	/// </summary>
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static GameObject Named(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			throw new ArgumentException("no object named " + name + " in the scene");
		}
		return go;
	}

	static string KnownInput(string name) {
		// A name passes if it is one of the four listed buttons or a member name of KeyCode;
		// anything else throws, and Run prints the message.
		if (Array.IndexOf(buttons, name) < 0 && !Enum.IsDefined(typeof(KeyCode), name)) {
			throw new ArgumentException("unknown key or button " + name);
		}
		return name;
	}

	public static void Wait(float seconds) {
		// The frame count is rounded: "wait 0.1" steps 5 frames of 0.02 s, and anything under half
		// a frame steps none.
		for (int i = (int)Math.Round(seconds / frame); i > 0; i--) {
			Engine.Step(frame);
		}
	}

	public static void Run(string line) {
		int hash = line.IndexOf('#');
		string[] w = (hash < 0 ? line : line.Substring(0, hash)).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return;
		}
		// The arguments are joined back with single spaces, so names of several words such as
		// "Bip01 Spine" still match.
		string rest = string.Join(" ", w, 1, w.Length - 1);
		try {
			switch (w[0]) {
			case "press": UnityEngine.Input.Press(KnownInput(rest)); break;
			case "release": UnityEngine.Input.Release(KnownInput(rest)); break;
			case "tap":
				UnityEngine.Input.Press(KnownInput(rest));
				Engine.Step(frame);
				// This needs no check, because the press above already validated the same name.
				UnityEngine.Input.Release(rest);
				break;
			// Every middle word forms the axis name and the last word is the value, so "axis Mouse
			// X 0.5" sets axis "Mouse X" to 0.5.
			case "axis": UnityEngine.Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), Num(w[w.Length - 1])); break;
			case "mouse": UnityEngine.Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0); break;
			case "click": GUILayout.Click(rest); break;
			case "wait": Wait(Num(w[1])); break;
			case "place": {
				Transform t = Named(w[1]).transform;
				t.position = new Vector3(Num(w[2]), Num(w[3]), Num(w[4]));
				if (w.Length > 5) {
					Vector3 e = t.eulerAngles;
					// Only the yaw is replaced; the current x and z angles are kept.
					t.eulerAngles = new Vector3(e.x, Num(w[5]), e.z);
				}
				break;
			}
			case "show": Show(Named(rest)); break;
			case "list":
				// This is called only so that an unknown name reports an error; the loop then
				// prints every object in the scene with that exact name, not just the first.
				Named(rest);
				foreach (Transform t in Engine.All<Transform>()) {
					if (t.gameObject.name == rest) {
						Console.WriteLine(rest + " " + t.position);
					}
				}
				break;
			case "gui":
				foreach (string s in GUILayout.labels) Console.WriteLine("label: " + s);
				foreach (string s in GUILayout.buttons) Console.WriteLine("button: " + s);
				break;
			case "send":
				if (w.Length > 3) {
					// A fourth word is parsed as a float argument; any further words are ignored.
					Named(w[1]).SendMessage(w[2], Num(w[3]));
				} else {
					Named(w[1]).SendMessage(w[2]);
				}
				break;
			default: throw new ArgumentException("unknown command " + w[0]);
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine("error: " + (e is ArgumentException ? e.Message : "bad arguments to " + w[0]));
		}
	}

	static string Text(object v) {
		// A destroyed engine object converts to false, so it prints as "null" like a real null.
		if (v == null || (v is UnityEngine.Object o && !o)) return "null";
		if (v is bool b) return b ? "true" : "false";
		if (v is float f) return f.ToString("0.##", CultureInfo.InvariantCulture);
		// Strings are handled here because a string is also IEnumerable and would otherwise print
		// as a list of characters.
		if (v is string || v is UnityEngine.Object) return v.ToString();
		if (v is IEnumerable list) {
			string s = "";
			foreach (object i in list) s += (s == "" ? "" : ", ") + Text(i);
			return "[" + s + "]";
		}
		return v.ToString();
	}

	// position, rotation, parent, tag, layer, renderer, clips, text and public fields
	static void Show(GameObject go) {
		Transform t = go.transform;
		Console.WriteLine(go.name + ": position " + t.position + " rotation " + t.eulerAngles + " parent " + Text(t.parent ? t.parent.gameObject : null)
			+ " tag " + go.tag + " layer " + go.layer + " scale " + t.localScale);
		foreach (Component c in go.GetComponents()) {
			if (c is Transform) continue;
			string line = "  " + c.GetType().Name + ":";
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// This skips the public fields inherited from Component and Object, such as
				// gameObject, so only the script's own fields are shown.
				if (f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(UnityEngine.Object)) {
					line += " " + f.Name + "=" + Text(f.GetValue(c));
				}
			}
			if (c is Renderer r) {
				Material m = r.material;
				line += " texture=" + Text(m.mainTexture) + " color=" + m.color;
				// Each float stored through SetFloat is listed by its property name.
				foreach (var p in m.floats) line += " " + p.Key + "=" + Text(p.Value);
			}
			if (c is Animation a) {
				line += " playing=" + Text(a.Playing());
			}
			Console.WriteLine(line);
		}
	}
}
