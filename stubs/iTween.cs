// Working replacement for the iTween tween library, written from the scripts' calls: each tween is a
// component on its object that changes it frame by frame over its time, in scaled time unless
// "ignoretimescale" is set. A new tween of a kind replaces the ones of that kind on the object when it
// starts, or at once when it takes no time.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack }
	enum Kind { Move, Scale, Rotate, Shake, Color }

	static int launches;
	int order;
	Kind kind;
	Vector3 from, to;
	Renderer[] renderers;
	Color[] fromColors, toColors;
	float time, elapsed;
	bool ignoreTimeScale;
	EaseType ease;

	/// <summary>
	/// In this stub the body is empty. In iTween, Init prepares the object so that its first tween
	/// starts without a hitch.
	/// </summary>
	public static void Init(GameObject target) { }

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd trailing argument is dropped here. iTween logs an error and returns null when the
		// count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var now = target.transform.position;
		Launch(target, Kind.Move, now, Axes(args, now), args);
	}
	public static void MoveFrom(GameObject target, Vector3 position, float time) { MoveFrom(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time)); }
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		var now = target.transform.position;
		var start = Axes(args, now);
		target.transform.position = start;
		Launch(target, Kind.Move, start, now, args);
	}
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, target.transform.localScale, (Vector3)args["scale"], args);
	}
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		var now = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Kind.Scale, scale, now, Hash("time", time));
	}
	public static void RotateFrom(GameObject target, Hashtable args)
	{
		var now = target.transform.localEulerAngles;
		var start = (Vector3)args["rotation"];
		target.transform.localEulerAngles = start;
		Launch(target, Kind.Rotate, start, now, args);
	}
	/// <summary>Shakes by up to amount, less as it goes, and ends where the first of a run of shakes began.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		var running = Running(target, Kind.Shake);
		Launch(target, Kind.Shake, running != null ? running.from : target.transform.localPosition, amount, Hash("time", time));
	}
	public static void FadeTo(GameObject target, float alpha, float time) { Colors(target, null, alpha, time, false); }
	public static void FadeFrom(GameObject target, float alpha, float time) { Colors(target, null, alpha, time, true); }
	public static void ColorTo(GameObject target, Color color, float time) { Colors(target, color, 0, time, false); }
	public static void ColorFrom(GameObject target, Color color, float time) { Colors(target, color, 0, time, true); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) DestroyImmediate(t);
	}

	static void Colors(GameObject target, Color? color, float alpha, float time, bool from)
	{
		var rs = target.GetComponentsInChildren<Renderer>();
		var now = rs.Select(r => r.color).ToArray();
		var given = now.Select(c => color ?? new Color(c.r, c.g, c.b, alpha)).ToArray();
		var tween = Launch(target, Kind.Color, Vector3.zero, Vector3.zero, Hash("time", time));
		tween.renderers = rs;
		tween.fromColors = from ? given : now;
		tween.toColors = from ? now : given;
		if (time <= 0) tween.Finish();
		else tween.Apply(0);
	}

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		return new Vector3(Value(args, "x", v.x), Value(args, "y", v.y), Value(args, "z", v.z));
	}
	static float Value(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static iTween Running(GameObject target, Kind kind)
	{
		return target.GetComponents<iTween>().FirstOrDefault(t => t.kind == kind);
	}

	static iTween Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.order = ++launches;
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.time = args.ContainsKey("speed") ? (to - from).magnitude / Value(args, "speed", 1) : Value(args, "time", 1);
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		// With no ease type given, this stub moves linearly, while iTween defaults to easeOutExpo.
		tween.ease = (EaseType)(args["easeType"] ?? args["easetype"] ?? EaseType.linear);
		if (kind != Kind.Color && tween.time <= 0) tween.Finish();
		return tween;
	}

	void Start()
	{
		foreach (var t in GetComponents<iTween>()) if (t.kind == kind && t.order < order) DestroyImmediate(t);
	}

	void Finish()
	{
		Start();
		Apply(1);
		DestroyImmediate(this);
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Runtime.FrameSeconds : Time.deltaTime;
		float t = time <= 0 ? 1 : Mathf.Min(elapsed / time, 1);
		Apply(t);
		if (t >= 1) DestroyImmediate(this);
	}

	void Apply(float t)
	{
		float e = t;
		if (ease == EaseType.easeOutBack)
		{
			float s = 1.70158f, u = t - 1;
			e = u * u * ((s + 1) * u + s) + 1;
		}
		switch (kind)
		{
		case Kind.Move: transform.position = Vector3.Lerp(from, to, e); break;
		case Kind.Scale: transform.localScale = Vector3.Lerp(from, to, e); break;
		case Kind.Rotate: transform.localEulerAngles = Vector3.Lerp(from, to, e); break;
		case Kind.Shake:
			float left = 1 - t;
			transform.localPosition = from + new Vector3(to.x * Jitter(), to.y * Jitter(), to.z * Jitter()) * left;
			break;
		case Kind.Color:
			for (int i = 0; i < renderers.Length; i++) renderers[i].color = Color.Lerp(fromColors[i], toColors[i], e);
			break;
		}
	}
	static float Jitter() { return UnityEngine.Random.Range(-1f, 1f); }
}
