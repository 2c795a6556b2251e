// Replacement for the iTween tween library, which no registry serves: ScaleBy with the keys that
// WithButtonAnimation passes. It scales by x and y (and z) at the given speed, linearly, then sends
// oncomplete to the tweened object; looptype none is the only loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none }

	Vector3 from, to;
	float duration, elapsed;
	string oncomplete;

	public static Hashtable Hash(params object[] args) {
		var table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleBy(GameObject target, Hashtable args) {
		var tween = target.AddComponent<iTween>();
		var scale = target.transform.localScale;
		tween.from = scale;
		tween.to = new Vector3(scale.x * Factor(args, "x"), scale.y * Factor(args, "y"), scale.z * Factor(args, "z"));
		var change = tween.to - scale;
		tween.duration = (float)Math.Sqrt(change.x * change.x + change.y * change.y + change.z * change.z) / Convert.ToSingle(args["speed"]);
		tween.oncomplete = (string)args["oncomplete"];
	}

	static float Factor(Hashtable args, string axis) => args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : 1;

	void Update() {
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / duration, 1);
		transform.localScale = from + (to - from) * t;
		if (t < 1)
			return;
		Destroy(this);
		if (oncomplete != null)
			gameObject.SendMessage(oncomplete);
	}
}
