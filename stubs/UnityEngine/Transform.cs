// Stand-in for Unity's UnityEngine.Transform (no Unity here): hierarchy and position/scale without rotation; world = parent world + parent scale * local.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Mul(_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Mul(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale, localPosition); }
		}

		// as in Unity, the world position and scale stay
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent) return;
				Vector3 pos = position, scale = lossyScale;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = pos;
				localScale = value == null ? scale : Div(scale, value.lossyScale, localScale);
				Engine.ActivationChanged(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public void Translate(Vector3 translation) { position = position + translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		// a / b by component; where b is 0 the old value stays
		static Vector3 Div(Vector3 a, Vector3 b, Vector3 old)
		{
			return new Vector3(b.x == 0 ? old.x : a.x / b.x, b.y == 0 ? old.y : a.y / b.y, b.z == 0 ? old.z : a.z / b.z);
		}
	}
}
