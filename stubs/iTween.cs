// Replacement of the tween library (not the library): MoveBy, RotateBy and ScaleTo over time after
// a delay, eased, once or ping-pong for ever; a script added to the object, run by the frame loop.
using System;
using System.Collections;

namespace UnityEngine {

	public class iTween : MonoBehaviour {
		string kind;
		Vector3 amount, startScale;
		float time, delay, elapsed, last;
		string easeType;
		bool pingPong, begun;

		public static Hashtable Hash(params object[] args) {
			Hashtable h = new Hashtable();
			for (int i = 0; i + 1 < args.Length; i += 2) {
				h[args[i]] = args[i + 1];
			}
			return h;
		}

		// by x/y/z units
		public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", args); }
		// by x/y/z whole revolutions
		public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
		// to x/y/z scale
		public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

		static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

		static void Launch(GameObject target, string kind, Hashtable args) {
			iTween t = target.AddComponent<iTween>();
			Vector3 keep = kind == "scale" ? target.transform.localScale : Vector3.zero;
			t.kind = kind;
			t.amount = new Vector3(Get(args, "x", keep.x), Get(args, "y", keep.y), Get(args, "z", keep.z));
			t.time = Get(args, "time", 1);
			t.delay = Get(args, "delay", 0);
			t.easeType = args["easeType"] as string;
			t.pingPong = "pingPong".Equals(args["loopType"]);
		}

		/// <summary>
		/// An ease type this stub does not handle, or none given, runs linear here. In iTween, a
		/// missing ease type defaults to easeOutExpo.
		/// </summary>
		float Ease(float p) {
			switch (easeType) {
			case "easeInOutExpo":
				if (p <= 0 || p >= 1) {
					return p <= 0 ? 0 : 1;
				}
				return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * p) / 2;
			case "easeInOutBack":
				const float s = 1.70158f * 1.525f;
				float q = p * 2;
				if (q < 1) {
					return q * q * ((s + 1) * q - s) / 2;
				}
				q -= 2;
				return (q * q * ((s + 1) * q + s) + 2) / 2;
			default:
				return p;
			}
		}

		void Update() {
			elapsed += Time.deltaTime;
			if (elapsed < delay) {
				return;
			}
			if (!begun) {
				begun = true;
				startScale = transform.localScale;
			}
			float p = (elapsed - delay) / time, v;
			if (pingPong) {
				int pass = (int)p;
				v = pass % 2 == 0 ? Ease(p - pass) : Ease(1 - (p - pass));
			} else {
				v = Ease(Math.Min(p, 1));
				// A finished tween is only disabled here and stays on the object. iTween destroys
				// its component once the tween is done.
				enabled = p < 1;
			}
			float dv = v - last;
			last = v;
			if (kind == "move") {
				transform.position += amount * dv;
			} else if (kind == "rotate") {
				transform.Rotate(amount.x * 360 * dv, amount.y * 360 * dv, amount.z * 360 * dv);
			} else {
				transform.localScale = startScale + (amount - startScale) * v;
			}
		}
	}
}
