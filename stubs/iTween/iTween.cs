// Stands in for the iTween tweening plug-in: one component per running tween, advanced on game time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these six ease types exist in this stub, a small subset of iTween's.
	/// </summary>
	public enum EaseType { linear, spring, easeOutQuad, easeOutCubic, easeOutExpo, easeInOutSine }

	string kind;
	Hashtable args;
	bool started, stopped, local;
	float time = 1f, elapsed, valueFrom, valueTo;
	Vector3 from, to;
	EaseType ease = EaseType.easeOutExpo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.End();
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.kind == kind)
				t.End();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	void End()
	{
		if (stopped)
			return;
		stopped = true;
		Destroy(this);
	}

	float Num(string key, float fallback)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current
	{
		get { return kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position; }
		set {
			if (kind == "scale") transform.localScale = value;
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Begin()
	{
		local = args.Contains("islocal") && (bool)args["islocal"];
		if (args.Contains("easetype"))
			ease = (EaseType)args["easetype"];
		time = Num("time", 1f);
		if (kind == "value") {
			valueFrom = Num("from", 0f);
			valueTo = Num("to", 0f);
			return;
		}
		from = Current;
		if (kind == "shake") {
			to = new Vector3(Num("x", 0f), Num("y", 0f), Num("z", 0f));
			return;
		}
		to = new Vector3(Num("x", from.x), Num("y", from.y), Num("z", from.z));
		if (args.Contains("speed"))
			time = (to - from).magnitude / Num("speed", 1f);
	}

	void Update()
	{
		if (stopped)
			return;
		if (!started) {
			started = true;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		float e = Ease(ease, p);
		if (kind == "value") {
			gameObject.SendMessage((string)args["onupdate"], valueFrom + (valueTo - valueFrom) * e);
		} else if (kind == "shake") {
			float k = 1f - p;
			Current = from + new Vector3(to.x * Random.Range(-1f, 1f) * k, to.y * Random.Range(-1f, 1f) * k, to.z * Random.Range(-1f, 1f) * k);
		} else {
			Current = from + (to - from) * e;
		}
		if (p < 1f)
			return;
		End();
		// Only "oncomplete" is honoured, sent to the tweened object itself. Keys iTween also
		// reads, such as "oncompletetarget", "delay" and "looptype", are ignored here.
		if (args.Contains("oncomplete"))
			gameObject.SendMessage((string)args["oncomplete"]);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type) {
		case EaseType.spring: return 1f - (1f - t) * (1f - t) * (float)System.Math.Cos(2.5 * System.Math.PI * t);
		case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
		case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
		case EaseType.easeInOutSine: return (1f - (float)System.Math.Cos(System.Math.PI * t)) / 2f;
		default: return t;
		}
	}
}
