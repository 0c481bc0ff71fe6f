// Stand-in for the iTween tweening library (Hash, ScaleAdd, ColorTo, Stop, Defaults.time). Each tween is a
// component on its target that sets the value every frame from where the tween started, so a reset of the
// value between frames does not hold it back; a call that repeats a running tween leaves that one going.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static class Defaults
	{
		public static float time = 1;
	}

	Vector3 fromScale, addScale;
	Color fromColor, toColor;
	bool isColor, easeInQuad, stopped;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static float Number(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;

	/// <summary>Adds x, y and z to the localScale over "time" (else Defaults.time), easing in where "easeInQuad" is named.</summary>
	public static void ScaleAdd(GameObject target, Hashtable args)
	{
		var add = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
		float time = Number(args, "time", Defaults.time);
		bool ease = (args["easeType"] as string) == "easeInQuad";
		if (Running(target).Any(t => !t.isColor && t.addScale.Equals(add) && t.duration == time && t.easeInQuad == ease)) return;
		var tween = target.AddComponent<iTween>();
		tween.fromScale = target.transform.localScale;
		tween.addScale = add;
		tween.duration = time;
		tween.easeInQuad = ease;
	}

	/// <summary>Moves the renderer's material colour to the colour over the time, linearly.</summary>
	public static void ColorTo(GameObject target, Color color, float time)
	{
		if (Running(target).Any(t => t.isColor && t.toColor.Equals(color) && t.duration == time)) return;
		var tween = target.AddComponent<iTween>();
		tween.isColor = true;
		tween.fromColor = target.renderer.material.color;
		tween.toColor = color;
		tween.duration = time;
	}

	/// <summary>Ends every running tween.</summary>
	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType(typeof(iTween)))
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	static System.Collections.Generic.IEnumerable<iTween> Running(GameObject target) =>
		target.components.OfType<iTween>().Where(t => !t.stopped);

	public void LateUpdate()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		if (isColor) renderer.material.color = Color.Lerp(fromColor, toColor, p);
		else transform.localScale = fromScale + addScale * (easeInQuad ? p * p : p);
		if (p >= 1) { stopped = true; Destroy(this); }
	}
}
