// Stand-in for the iTween plug-in: a tween is a component on the tweened object, run by the frame loop over
// "time" (or by "speed"), after "delay"; at its end it sends "oncomplete" with "oncompleteparams" to
// "oncompletetarget" (the tweened object by default); ValueTo sends "onupdate" with the value each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these two ease types exist here, so any other easetype string makes Enum.Parse in Setup
	/// throw. iTween accepts its full set of ease names.
	/// </summary>
	public enum EaseType { linear, easeOutExpo }

	private enum Kind { Move, Rotate, Scale, Value }

	private Kind kind;
	private Hashtable args;
	private string tweenName;
	private float duration, delay, elapsed;
	private bool isLocal;
	private EaseType easeType = EaseType.easeOutExpo;
	private Vector3 from, to;
	private float fromValue, toValue;

	public static Hashtable Hash(params object[] keysAndValues)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2) table[((string)keysAndValues[i]).ToLowerInvariant()] = keysAndValues[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

	/// <summary>Stops the tweens of that name on target, without their oncomplete.</summary>
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.tweenName == name) tween.Stop();
		}
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool relative)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.kind == kind && kind != Kind.Value) running.Stop();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(args, kind, relative);
	}

	private void Stop()
	{
		enabled = false;
		Destroy(this);
	}

	/// <summary>The shortest turn from a to b, in -180..180 degrees.</summary>
	private static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	private static float Number(object value) { return Convert.ToSingle(value); }

	private Vector3 Current()
	{
		switch (kind)
		{
			case Kind.Move: return isLocal ? transform.localPosition : transform.position;
			case Kind.Rotate: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
			default: return transform.localScale;
		}
	}

	/// <summary>The Vector3 under key, or x/y/z given alone over the current value.</summary>
	private Vector3 Target(string key, Vector3 current, bool relative)
	{
		Vector3 target = relative ? Vector3.zero : current;
		object value = args[key] ?? args["amount"];
		if (value is Transform t) value = kind == Kind.Rotate ? t.eulerAngles : t.position;
		if (value is Vector3 v) target = v;
		if (args.ContainsKey("x")) target.x = Number(args["x"]);
		if (args.ContainsKey("y")) target.y = Number(args["y"]);
		if (args.ContainsKey("z")) target.z = Number(args["z"]);
		return relative ? current + target : target;
	}

	private void Setup(Hashtable args, Kind kind, bool relative)
	{
		this.args = args;
		this.kind = kind;
		tweenName = args["name"] as string;
		isLocal = args["islocal"] is bool local && local;
		delay = args.ContainsKey("delay") ? Number(args["delay"]) : 0f;
		object ease = args["easetype"];
		if (ease is EaseType e) easeType = e;
		else if (ease is string s) easeType = (EaseType)Enum.Parse(typeof(EaseType), s, true);
		if (kind == Kind.Value)
		{
			// ValueTo here tweens floats only, read through Convert.ToSingle, which throws on a
			// Vector2, Vector3, Color or Rect. iTween can tween those types as well.
			fromValue = Number(args["from"]);
			toValue = Number(args["to"]);
		}
		else if (kind == Kind.Scale)
		{
			to = transform.localScale;
			from = Target("scale", to, false);
			transform.localScale = from;
		}
		else
		{
			from = Current();
			to = Target(kind == Kind.Move ? "position" : "rotation", from, relative);
			if (kind == Kind.Rotate && !relative)
			{
				for (int i = 0; i < 3; i++) to[i] = from[i] + DeltaAngle(from[i], to[i]);
			}
		}
		duration = args.ContainsKey("time") ? Number(args["time"]) : 1f;
		if (args.ContainsKey("speed"))
		{
			float distance = kind == Kind.Value ? Math.Abs(toValue - fromValue) : Vector3.Distance(from, to);
			duration = distance / Number(args["speed"]);
		}
	}

	private void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		float eased = easeType == EaseType.linear || t >= 1f ? t : 1f - (float)Math.Pow(2, -10 * t);
		Apply(eased);
		if (t >= 1f)
		{
			Stop();
			object target = args["oncompletetarget"] ?? gameObject;
			if (args["oncomplete"] is string message)
				((GameObject)target).SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Apply(float t)
	{
		if (kind == Kind.Value)
		{
			GameObject target = (args["onupdatetarget"] as GameObject) ?? gameObject;
			if (args["onupdate"] is string message)
				target.SendMessage(message, fromValue + (toValue - fromValue) * t, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Vector3 value = from + (to - from) * t;
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = value; else transform.position = value;
				break;
			case Kind.Rotate:
				if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value;
				break;
			default:
				transform.localScale = value;
				break;
		}
	}
}
