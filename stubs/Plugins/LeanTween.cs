// Stand-in for the LeanTween tweening plug-in: value, scale and move tweens with the eases the
// scripts name, delays, completion calls and unscaled time, advanced once a frame by one runner
// on a persistent object.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeInQuad, easeInOutQuad, easeOutQuint, easeInQuint, easeOutSine, easeInElastic, easeOutElastic }

public class LTDescr
{
	public int id;
	internal GameObject go;
	internal Func<Vector3> read;
	internal Action<Vector3> apply;
	internal Vector3 from, to;
	internal float time, delay, passed;
	internal bool started, useEstimatedTime;
	internal LeanTweenType ease;
	internal Action<object> onComplete;
	internal object onCompleteParam;

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = p => onComplete(); return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setUseEstimatedTime(bool use) { useEstimatedTime = use; return this; }
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static int lastId;
	readonly List<LTDescr> tweens = new List<LTDescr>();

	/// <summary>
	/// The tween limit is ignored and the list grows as tweens are added; LeanTween sizes its pool
	/// of tween slots from this number.
	/// </summary>
	public static void init(int maxSimultaneousTweens) { Runner(); }

	static LeanTween Runner()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		return runner;
	}

	/// <summary>
	/// The start value is read when the tween starts, after its delay; single-axis tweens use
	/// one component of the vector.
	/// </summary>
	static LTDescr Add(GameObject go, Func<Vector3> read, Action<Vector3> apply, Vector3 to, float time)
	{
		LTDescr d = new LTDescr { id = ++lastId, go = go, read = read, apply = apply, to = to, time = time };
		Runner().tweens.Add(d);
		return d;
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(go, () => new Vector3(from, 0), v => callOnUpdate(v.x), new Vector3(to, 0), time);
	}

	public static LTDescr value(GameObject go, string callOnUpdate, float from, float to, float time)
	{
		return Add(go, () => new Vector3(from, 0), v => go.SendMessage(callOnUpdate, v.x), new Vector3(to, 0), time);
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		return Add(go, () => go.transform.localScale, v => go.transform.localScale = v, to, time);
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return Add(go, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, to), time);
	}

	public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
	{
		return Add(go, () => go.transform.localPosition, v => go.transform.localPosition = v, to, time);
	}

	public static LTDescr moveLocalY(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return Add(go, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, to), time);
	}

	public static void cancel(GameObject go, int id)
	{
		if (runner != null)
			runner.tweens.RemoveAll(d => d.id == id && d.go == go);
	}

	void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!tweens.Contains(d))
				continue;
			if (d.go == null)
			{
				tweens.Remove(d);
				continue;
			}
			d.passed += d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (d.passed < d.delay)
				continue;
			if (!d.started)
			{
				d.started = true;
				d.from = d.read();
			}
			float p = d.time > 0 ? Mathf.Min((d.passed - d.delay) / d.time, 1) : 1;
			d.apply(p >= 1 ? d.to : d.from + (d.to - d.from) * Ease(d.ease, p));
			if (p >= 1)
			{
				tweens.Remove(d);
				if (d.onComplete != null)
					d.onComplete(d.onCompleteParam);
			}
		}
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuad: return -t * (t - 2);
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case LeanTweenType.easeOutQuint: t -= 1; return t * t * t * t * t + 1;
			case LeanTweenType.easeInQuint: return t * t * t * t * t;
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case LeanTweenType.easeInElastic: t -= 1; return -(float)Math.Pow(2, 10 * t) * Mathf.Sin((t - 0.075f) * 2 * Mathf.PI / 0.3f);
			case LeanTweenType.easeOutElastic: return (float)Math.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * 2 * Mathf.PI / 0.3f) + 1;
			default: return t;
		}
	}
}
