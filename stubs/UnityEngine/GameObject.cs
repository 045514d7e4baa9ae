// Stand-in for Unity's UnityEngine.GameObject (no Unity here): components, activation (Unity 4 rules), messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		Transform _transform;

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			_transform = new Transform();
			Attach(_transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
			if (c is Collider col) Engine.colliders.Add(col);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		// Unity 4: reading gives activeInHierarchy, setting is SetActive
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.ActivationChanged(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetSelfRecursively(this, state);
			Engine.ActivationChanged(this);
		}

		static void SetSelfRecursively(GameObject go, bool state)
		{
			go.activeSelf = state;
			foreach (Transform child in go._transform.children)
				SetSelfRecursively(child.gameObject, state);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Engine.Activate(this);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Collect(this, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Collect(this, list, false);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool first) where T : Component
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (c is T t && !c.destroyed)
				{
					list.Add(t);
					if (first) return;
				}
			}
			foreach (Transform child in go._transform.children)
			{
				Collect(child.gameObject, list, first);
				if (first && list.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }

		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

		public void SendMessageUpwards(string methodName) { Engine.SendMessage(this, methodName, null, false, true); }

		public void SendMessageUpwards(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, true); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// an active object by name, or by path "a/b/c" from a root
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in Engine.objects)
				{
					if (root.destroyed || root._transform._parent != null || root.name != parts[0] || !root.activeSelf) continue;
					Transform t = root._transform;
					for (int i = 1; i < parts.Length && t != null; i++)
					{
						Transform next = null;
						foreach (Transform c in t.children)
							if (c.name == parts[i] && c.gameObject.activeSelf) { next = c; break; }
						t = next;
					}
					if (t != null) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
