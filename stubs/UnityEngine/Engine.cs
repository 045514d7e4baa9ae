// Stand-in for Unity's player loop (no Unity here): the world of objects, the frame loop, coroutines, triggers and scene loading, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		public static Action<string> output = Console.WriteLine;
		public static int exceptionCount, errorCount;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "DragonKnights");
		public static string phoneCountry = DefaultCountry();

		internal static double time;
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> deferredDestroys = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static Touch[] touches = new Touch[0];
		internal static HashSet<string> guiClicks = new HashSet<string>();
		internal static string typedText;

		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Queue<KeyValuePair<string, bool>> pendingLoads = new Queue<KeyValuePair<string, bool>>();
		static HashSet<string> pendingClicks = new HashSet<string>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool inEndPhase;

		static string DefaultCountry()
		{
			try
			{
				string n = CultureInfo.CurrentCulture.Name;
				if (n.Contains("-")) return new RegionInfo(n).TwoLetterISORegionName.ToLowerInvariant();
			}
			catch (Exception) { }
			return "us";
		}

		// ---- host API ----

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); deferredDestroys.Clear();
			scenes.Clear(); resources.Clear(); pendingLoads.Clear(); contacts.Clear();
			guiClicks.Clear(); pendingClicks.Clear();
			touches = new Touch[0];
			typedText = null;
			time = 0; frameCount = 0;
			exceptionCount = 0; errorCount = 0;
			Seed(0);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterResource(string name, Object asset) { resources[name] = asset; }

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			ProcessLoads();
			Compact();
		}

		public static void Step()
		{
			frameCount++;
			// Each Step advances time by the fixed frameTime, unlike Unity, which uses the
			// measured frame time.
			time += frameTime;
			guiClicks = pendingClicks; pendingClicks = new HashSet<string>();

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started || !b.awoken || !Runs(b)) continue;
				b.started = true;
				if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, "Start");
			}
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
				if (behaviours[i].started && Runs(behaviours[i])) Call(behaviours[i], "Update");
			RunCoroutines(false);
			// Triggers are checked here, after Update and the first coroutine pass, whereas Unity
			// runs them in the physics step before Update. No FixedUpdate or LateUpdate is ever
			// called.
			CheckTriggers();
			n = behaviours.Count;
			for (int i = 0; i < n; i++)
				if (behaviours[i].started && Runs(behaviours[i])) Call(behaviours[i], "OnGUI");
			RunCoroutines(true);
			ProcessDestroys();
			ProcessLoads();
			Compact();
		}

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Step();
		}

		public static void Touch(float x, float y) { touches = new[] { new Touch { position = new Vector2(x, y) } }; }

		public static void Release() { touches = new Touch[0]; }

		public static void ClickGui(string label) { pendingClicks.Add(label); }

		public static void TypeText(string text) { typedText = text; }

		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		// the root objects in creation order, active or not
		public static GameObject[] Roots() { return objects.FindAll(go => !go.destroyed && go.transform._parent == null).ToArray(); }

		// ---- world ----

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Awake for every component of the active part of the tree that has not had it
		internal static void Activate(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Activate(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go)
		{
			// Turning an object on or off calls no OnEnable or OnDisable here, unlike Unity.
			if (go.activeInHierarchy)
			{
				Activate(go);
				return;
			}
			foreach (Coroutine c in coroutines)
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				DestroyGameObject(go);
				return;
			}
			// Destroying a Transform is silently ignored, whereas Unity logs an error.
			if (obj is Transform) return;
			if (obj is Component c)
			{
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray())
				DestroyGameObject(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
		}

		static void ProcessDestroys()
		{
			while (true)
			{
				var due = deferredDestroys.FindAll(d => d.Value <= time + 1e-6);
				if (due.Count == 0) return;
				deferredDestroys.RemoveAll(d => d.Value <= time + 1e-6);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, bool additive)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoads.Enqueue(new KeyValuePair<string, bool>(name, additive));
		}

		static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				var load = pendingLoads.Dequeue();
				if (!load.Value)
				{
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && go.transform._parent == null && !go.dontDestroyOnLoad) DestroyGameObject(go);
				}
				try { scenes[load.Key](); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return null;
			return Invoke(b, m, args);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		// upwards: to the object, then to each of its parents (SendMessageUpwards)
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, bool upwards = false)
		{
			bool received = false;
			for (GameObject at = go; at != null; at = upwards ? at.transform.parent?.gameObject : null)
			{
				if (!at.activeInHierarchy) continue;
				foreach (Component c in at.components.ToArray())
				{
					if (!(c is MonoBehaviour b)) continue;
					// the form that matches the call, else the other one
					MethodInfo m0 = FindMethod(b.GetType(), name, 0), m1 = FindMethod(b.GetType(), name, 1);
					MethodInfo m = hasValue ? m1 ?? m0 : m0 ?? m1;
					if (m == null) continue;
					received = true;
					if (Invoke(b, m, m == m1 ? new[] { value } : new object[0]) is IEnumerator e) StartCoroutine(b, e, name);
				}
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogException(e);
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = frameCount;
			c.endOfFrame = y is WaitForEndOfFrame;
			c.yieldedInEndPhase = inEndPhase;
			// Only WaitForSeconds and WaitForEndOfFrame delay a coroutine. Any other yielded
			// value, a Coroutine included, resumes on the next frame, unlike Unity, which waits
			// for a yielded Coroutine to finish.
			c.resumeTime = y is WaitForSeconds w ? time + w.seconds : 0;
		}

		static void RunCoroutines(bool endPhase)
		{
			inEndPhase = endPhase;
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				bool due = c.endOfFrame
					? endPhase && (c.yieldFrame < frameCount || !c.yieldedInEndPhase)
					: !endPhase && c.yieldFrame < frameCount && time + 1e-6 >= c.resumeTime;
				if (due) Advance(c);
			}
			inEndPhase = false;
		}

		// ---- triggers ----

		static void CheckTriggers()
		{
			// Any two colliders that pass the live check, sit on different objects and have
			// overlapping bounds fire a trigger, with no rigidbody or trigger flag needed as in
			// Unity. Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit.
			var live = colliders.FindAll(c => c.live);
			var boxes = live.ConvertAll(c => c.bounds);
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					if (live[i].gameObject == live[j].gameObject || !boxes[i].Intersects(boxes[j])) continue;
					var pair = (live[i], live[j]);
					now.Add(pair);
					if (!contacts.Contains(pair)) entered.Add(pair);
				}
			contacts = now;
			foreach (var pair in entered)
			{
				SendTrigger(pair.Item1.gameObject, pair.Item2);
				SendTrigger(pair.Item2.gameObject, pair.Item1);
			}
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Call(b, "OnTriggerEnter", other);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, endOfFrame, yieldedInEndPhase;
		internal int yieldFrame;
		internal double resumeTime;
	}
}
