// Stand-in for the iTween plug-in: each tween is an iTween component on its target that waits "delay",
// then over "time" seconds (game time, or real time with "ignoretimescale") moves, rotates, scales,
// recolours, shakes or sends a value ("onupdate") with the easing asked, and then calls "oncomplete".
// A tween given a "name" can be stopped by that name.
// A tween that starts stops the running ones on the same object that drive the same thing.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInBack, easeOutBack }

	enum Kind { MoveTo, MoveBy, RotateTo, ScaleTo, ScaleBy, Color, Value, Shake }

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	float lastRealTime;
	bool realTime;
	bool begun;
	bool stopped;
	EaseType ease;

	bool local;
	Vector3 from;
	Vector3 to;
	float progress;
	Renderer[] renderers;
	Color[] fromColors;
	Color[] toColors;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		add(target, args, Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		add(target, args, Kind.MoveBy);
	}

	public static void RotateTo(GameObject target, Hashtable args) {
		add(target, args, Kind.RotateTo);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		add(target, args, Kind.ScaleTo);
	}

	public static void ScaleBy(GameObject target, Hashtable args) {
		add(target, args, Kind.ScaleBy);
	}

	public static void FadeTo(GameObject target, Hashtable args) {
		add(target, args, Kind.Color);
	}

	public static void ColorTo(GameObject target, Color color, float time) {
		add(target, Hash("color", color, "time", time), Kind.Color);
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		add(target, args, Kind.Value);
	}

	public static void ShakePosition(GameObject target, Hashtable args) {
		add(target, args, Kind.Shake);
	}

	// Called every step by its user: moves a little toward "position", closing the gap in about "time".
	public static void MoveUpdate(GameObject target, Hashtable args) {
		target.transform.position = Vector3.Lerp(target.transform.position, (Vector3)args["position"], Time.deltaTime / number(args, "time", 1f));
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.stop();
		}
	}

	// Stops every tween in the scene that was given this "name".
	public static void StopByName(string name) {
		foreach (GameObject g in Scene.objects.ToArray()) {
			foreach (iTween tween in g.GetComponents<iTween>()) {
				if (name.Equals(tween.args["name"])) tween.stop();
			}
		}
	}

	/// <summary>
	/// Only the keys read in this class take effect; iTween's others, such as speed, looptype,
	/// path, lookat, onstart, onupdatetarget and oncompleteparams, are ignored here.
	/// </summary>
	static void add(GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = number(args, "time", 1f);
		tween.delay = number(args, "delay", 0f);
		tween.realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastRealTime = Time.realtimeSinceStartup;
		object ease = args["easetype"];
		// Only the ten ease types of this enum exist; the name of another iTween ease, such as
		// easeInQuad or spring, makes Enum.Parse throw.
		tween.ease = ease == null ? EaseType.easeOutExpo : ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), (string)ease);
	}

	static float number(Hashtable args, string key, float otherwise) {
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void stop() {
		stopped = true;
		Destroy(this);
	}

	void Update() {
		if (stopped) return;
		if (realTime) {
			elapsed += Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		} else {
			elapsed += Time.deltaTime;
		}
		if (elapsed < delay) return;
		if (!begun) {
			begin();
		}
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		apply(t);
		if (t >= 1f) {
			stop();
			if (args.Contains("oncomplete")) {
				send(args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject, (string)args["oncomplete"], null);
			}
		}
	}

	string drives() {
		switch (kind) {
			case Kind.MoveTo: case Kind.MoveBy: return "position";
			case Kind.ScaleTo: case Kind.ScaleBy: return "scale";
			case Kind.Value: return "value " + args["onupdate"];
			default: return kind.ToString();
		}
	}

	void begin() {
		begun = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.begun && !other.stopped && other.drives() == drives()) {
				other.stop();
			}
		}
		local = args.Contains("islocal") && (bool)args["islocal"];
		switch (kind) {
			case Kind.MoveTo:
				from = local ? transform.localPosition : transform.position;
				to = vector("position", from);
				break;
			case Kind.MoveBy:
				local = !(args.Contains("space") && args["space"].ToString() == "world");
				to = vector("amount", Vector3.zero);
				break;
			case Kind.RotateTo:
				from = local ? transform.localEulerAngles : transform.eulerAngles;
				to = vector("rotation", from);
				to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
				break;
			case Kind.ScaleTo:
				from = transform.localScale;
				to = vector("scale", from);
				break;
			case Kind.ScaleBy:
				from = transform.localScale;
				to = Vector3.Scale(from, vector("amount", Vector3.one));
				break;
			case Kind.Color:
				renderers = GetComponentsInChildren<Renderer>();
				fromColors = new Color[renderers.Length];
				toColors = new Color[renderers.Length];
				for (int i = 0; i < renderers.Length; i++) {
					fromColors[i] = renderers[i].material.color;
					toColors[i] = args.Contains("color") ? (Color)args["color"] : new Color(fromColors[i].r, fromColors[i].g, fromColors[i].b, number(args, "alpha", 0f));
				}
				break;
			case Kind.Value:
				// From and to are read as numbers only, so the Vector3, Color or Rect values
				// iTween can tween make Convert.ToSingle throw here.
				from = new Vector3(number(args, "from", 0f), 0, 0);
				to = new Vector3(number(args, "to", 0f), 0, 0);
				break;
			case Kind.Shake:
				to = vector("amount", Vector3.zero);
				break;
		}
	}

	// The whole vector under key, or otherwise with its parts replaced by any "x", "y", "z" given.
	Vector3 vector(string key, Vector3 otherwise) {
		if (args.Contains(key)) return (Vector3)args[key];
		return new Vector3(number(args, "x", otherwise.x), number(args, "y", otherwise.y), number(args, "z", otherwise.z));
	}

	void apply(float t) {
		float e = eased(t);
		Vector3 value = from + (to - from) * e;
		switch (kind) {
			case Kind.MoveTo:
				if (local) transform.localPosition = value;
				else transform.position = value;
				break;
			case Kind.MoveBy:
				Vector3 step = to * (e - progress);
				progress = e;
				transform.position += local ? transform.rotation * step : step;
				break;
			case Kind.RotateTo:
				if (local) transform.localEulerAngles = value;
				else transform.eulerAngles = value;
				break;
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				transform.localScale = value;
				break;
			case Kind.Color:
				for (int i = 0; i < renderers.Length; i++) {
					renderers[i].material.color = Color.Lerp(fromColors[i], toColors[i], e);
				}
				break;
			case Kind.Value:
				send(gameObject, (string)args["onupdate"], value.x);
				break;
			case Kind.Shake:
				// A random offset within the amount, shrinking to none at the end.
				Vector3 offset = t < 1f ? Vector3.Scale(to, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1f - t) : Vector3.zero;
				transform.position += offset - from;
				from = offset;
				break;
		}
	}

	float eased(float t) {
		const float back = 1.70158f;
		switch (ease) {
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f + Mathf.Pow(t - 1f, 3f);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + Mathf.Pow(2f * t - 2f, 3f) / 2f;
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBack: return (back + 1f) * t * t * t - back * t * t;
			case EaseType.easeOutBack: return 1f + (back + 1f) * Mathf.Pow(t - 1f, 3f) + back * Mathf.Pow(t - 1f, 2f);
			default: return t;
		}
	}

	// Calls the named method on every script of the object that has one, with value when it takes one.
	static void send(GameObject target, string method, object value) {
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) {
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.Invoke(script, info.GetParameters().Length == 0 ? null : new object[] {value});
			}
		}
	}
}
