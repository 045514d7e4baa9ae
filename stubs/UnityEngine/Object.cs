// Stand-in for Unity's UnityEngine.Object (no Unity here): name, Instantiate (deep clone with remapped references), Destroy, and Unity's null rule for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform))
					CopyFields(pair.Key, c, map);
			Engine.Activate(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject go, Transform parent, Dictionary<object, object> map)
		{
			var clone = new GameObject(go.name);
			clone.tag = go.tag;
			clone.layer = go.layer;
			clone.activeSelf = go.activeSelf;
			map[go] = clone;
			map[go.transform] = clone.transform;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			if (parent != null)
			{
				clone.transform._parent = parent;
				parent.children.Add(clone.transform);
			}
			foreach (Component c in go.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = nc;
				clone.Attach(nc);
			}
			foreach (Transform child in go.transform.children)
				CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		// Every instance field is copied (base classes too); references into the cloned hierarchy point to the clones.
		// Lists, arrays and dictionaries are copied; other collections (queues, sets...) keep the clone's own.
		static void CopyFields(object from, Component to, Dictionary<object, object> map)
		{
			// Unity's Instantiate copies only the fields it serializes (public or marked
			// SerializeField, of serializable types); this copies private and non-serialized
			// fields too, dictionaries included, which in Unity keep the clone's own initial
			// values.
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>) && !typeof(IDictionary).IsAssignableFrom(ft) && typeof(IEnumerable).IsAssignableFrom(ft)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object)
			{
				object m;
				return map.TryGetValue(v, out m) ? m : v;
			}
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var nl = (IList)Activator.CreateInstance(t, src.Count);
				foreach (object o in src) nl.Add(Remap(o, map));
				return nl;
			}
			if (v is IDictionary d)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd.Add(e.Key, Remap(e.Value, map));
				return nd;
			}
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.deferredDestroys.Add(new KeyValuePair<Object, double>(obj, Engine.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}
	}
}
