// Stand-in for the iTween tweening library (iTween.MoveTo). This is a stand-in, not iTween: a MoveTo adds an
// iTween component that moves the object in a straight line (linear; "easetype" is ignored) to the target over
// "time" seconds (default 1) after "delay" seconds, one step each Update with Time.deltaTime. The target is
// "z" (x and y stay), the only axis the scripts move. A new MoveTo on an object
// replaces the move it was running, as iTween does for tweens of the same kind.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float elapsed;
	bool running;
	Vector3 from, to;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) { old.args = null; Destroy(old); }
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args);
	}

	void Update()
	{
		if (args == null) return;
		float delay = Number("delay", 0f);
		float time = Number("time", 1f);
		elapsed += Time.deltaTime;
		if (!running)
		{
			if (elapsed < delay) return;
			running = true;
			elapsed -= delay;
			from = transform.position;
			to = Target(from);
		}
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		transform.position = Vector3.Lerp(from, to, t);
		if (t >= 1f) { args = null; Destroy(this); }
	}

	Vector3 Target(Vector3 start)
	{
		Vector3 target = start;
		if (args.ContainsKey("z")) target.z = Number("z", start.z);
		return target;
	}

	float Number(string key, float fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}
}
