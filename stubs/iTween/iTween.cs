// Stand-in for the iTween plug-in (not served): each call adds an iTween component that moves, scales or colours its object over its time, then removes itself; easing is linear.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBounce, easeOutSine }	// easing is linear
	public enum LoopType { none, pingPong }

	enum Method { MoveAdd, MoveFrom, Scale, ScaleFrom, Punch, Color }	// iTween's type and method

	Method method;
	Hashtable args;
	bool running;
	float time = 1f;
	LoopType looptype = LoopType.none;
	float elapsed;

	Vector3 from, to, amount;
	float applied;	// progress already added (MoveAdd, Punch add their change)
	Renderer[] renderers;
	Color[] colorsFrom, colorsTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveAdd(GameObject target, Vector3 amount, float time) { Launch(target, Method.MoveAdd, Hash("amount", amount, "time", time)); }
	public static void MoveFrom(GameObject target, Vector3 position, float time) { Launch(target, Method.MoveFrom, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Method.Scale, args); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Method.ScaleFrom, Hash("scale", scale, "time", time)); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Method.Punch, Hash("amount", amount, "time", time)); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, Method.Color, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Method.Color, args); }

	static void Launch(GameObject target, Method method, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = args;
		if (args.Contains("time")) tween.time = System.Convert.ToSingle(args["time"]);
		if (args.Contains("looptype")) tween.looptype = (LoopType)args["looptype"];

		Transform t = target.transform;
		switch (method)
		{
		case Method.MoveAdd:
		case Method.Punch:
			tween.amount = (Vector3)args["amount"];
			break;
		case Method.MoveFrom:
			tween.from = (Vector3)args["position"];
			tween.to = t.position;
			t.position = tween.from;
			break;
		case Method.Scale:
			tween.from = t.localScale;
			tween.to = (Vector3)args["scale"];
			break;
		case Method.ScaleFrom:
			tween.from = (Vector3)args["scale"];
			tween.to = t.localScale;
			t.localScale = tween.from;
			break;
		case Method.Color:
			tween.renderers = target.GetComponentsInChildren<Renderer>();
			tween.colorsFrom = new Color[tween.renderers.Length];
			tween.colorsTo = new Color[tween.renderers.Length];
			for (int i = 0; i < tween.renderers.Length; i++)
			{
				Color c = tween.renderers[i].material.color;
				tween.colorsFrom[i] = c;
				if (args.Contains("color")) c = (Color)args["color"];
				if (args.Contains("alpha")) c.a = System.Convert.ToSingle(args["alpha"]);
				tween.colorsTo[i] = c;
			}
			break;
		}
	}

	// as iTween does at its start: one tween of a type and method runs on an object; a new one ends the running one, or itself if its arguments are the very same
	void Start()
	{
		foreach (iTween other in GetComponentsInChildren<iTween>())
			if (other.running && other.gameObject == gameObject && other.method == method)
				DestroyImmediate(other.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(other.args[k], args[k])) ? this : other);
		running = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float cycles = time > 0f ? elapsed / time : 1f;
		bool finished = looptype == LoopType.none && cycles >= 1f;
		float p = looptype == LoopType.none ? Mathf.Min(cycles, 1f) : cycles % 2f;
		if (p > 1f) p = 2f - p;	// pingPong on its way back

		Apply(p);
		if (finished)
			Destroy(this);
	}

	void Apply(float p)
	{
		switch (method)
		{
		case Method.MoveAdd:
			transform.position = transform.position + amount * (p - applied);
			applied = p;
			break;
		case Method.MoveFrom:
			transform.position = Vector3.Lerp(from, to, p);
			break;
		case Method.Scale:
		case Method.ScaleFrom:
			transform.localScale = Vector3.Lerp(from, to, p);
			break;
		case Method.Punch:
			float punch = (float)System.Math.Sin(System.Math.PI * p);
			transform.localScale = transform.localScale + amount * (punch - applied);
			applied = punch;
			break;
		case Method.Color:
			for (int i = 0; i < renderers.Length; i++)
			{
				Color a = colorsFrom[i], b = colorsTo[i];
				renderers[i].material.color = new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
			}
			break;
		}
	}
}

// Stand-in for iTween's iTweenEvent (a tween set up on an object in the editor): Play gives the object a short scale punch.
public class iTweenEvent : MonoBehaviour
{
	public Vector3 amount = new Vector3(0.2f, 0.2f, 0f);
	public float time = 0.5f;

	public void Play()
	{
		iTween.PunchScale(gameObject, amount, time);
	}
}
