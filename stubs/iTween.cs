// Stand-in for the iTween tweening library: each call adds an iTween component to the target,
// which runs its tween in Update over its time and then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float time, delay, elapsed;
	Action<float> apply;
	Vector3 shakeStart, shakeAmount;
	bool shaking;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Sends onupdate with the eased value between from and to each frame, after delay.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		float from = Number(args, "from", 0), to = Number(args, "to", 0);
		string ease = args["easetype"] as string;
		tween.apply = delegate (float t)
		{
			if (ease == "easeInOutCubic") t = t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
			else if (ease == "easeOutQuad") t = 1 - (1 - t) * (1 - t);
			if (args.ContainsKey("onupdate")) target.SendMessage((string)args["onupdate"], from + (to - from) * t);
		};
	}

	/// <summary>Moves the renderer's material colour to the given r, g, b and a.</summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		Material material = target.renderer.material;
		Color from = material.color;
		Color to = new Color(Number(args, "r", from.r), Number(args, "g", from.g), Number(args, "b", from.b), Number(args, "a", from.a));
		tween.apply = delegate (float t)
		{
			material.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		};
	}

	/// <summary>Moves to x, y and z (local when islocal); oncomplete is sent to oncompletetarget at the end.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Transform t = target.transform;
		Vector3 from = local ? t.localPosition : t.position;
		Vector3 to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		tween.apply = delegate (float f)
		{
			if (local) t.localPosition = from + (to - from) * f;
			else t.position = from + (to - from) * f;
		};
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		iTween tween = Launch(target, Hash("time", time));
		Vector3 from = target.transform.localScale;
		tween.apply = delegate (float f) { target.transform.localScale = from + (scale - from) * f; };
	}

	/// <summary>A random offset within amount each frame, back at the start when it ends. A new shake replaces a running one.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Vector3 start = target.transform.position;
		foreach (iTween running in target.GetComponentsInChildren<iTween>(true))
		{
			if (!running.shaking || running.gameObject != target || running.destroyed) continue;
			start = running.shakeStart;
			running.shaking = false;
			running.apply = null;
			Destroy(running);
		}
		iTween tween = Launch(target, Hash("time", time));
		tween.shaking = true;
		tween.shakeStart = start;
		tween.shakeAmount = amount;
		tween.apply = delegate (float f)
		{
			Vector3 a = tween.shakeAmount;
			target.transform.position = f >= 1 ? tween.shakeStart
				: tween.shakeStart + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
		};
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.time = Number(args, "time", 1);
		tween.delay = Number(args, "delay", 0);
		return tween;
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		if (apply == null || destroyed) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float t = time <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / time, 0, 1);
		apply(t);
		if (t < 1) return;
		apply = null;
		shaking = false;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject completeTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			completeTarget.SendMessage((string)args["oncomplete"]);
		}
	}
}
