// Stand-in for Unity's colliders and UnityEngine.Physics (no Unity here): boxes without rotation; Engine sends OnTriggerEnter when two begin to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// takes part in triggers and OverlapSphere
		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// the ray goes along z (Camera.ScreenPointToRay): a hit where its x,y lie in the box ahead of it
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			Vector3 o = ray.origin;
			return enabled && gameObject.activeInHierarchy
				&& o.x >= b.min.x && o.x <= b.max.x && o.y >= b.min.y && o.y <= b.max.y
				&& b.max.z >= o.z && b.min.z - o.z <= distance;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)));
			}
		}
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var hits = new List<Collider>();
			foreach (Collider c in Engine.colliders)
			{
				if (!c.live) continue;
				Bounds b = c.bounds;
				float dx = Dist(position.x, b.min.x, b.max.x), dy = Dist(position.y, b.min.y, b.max.y), dz = Dist(position.z, b.min.z, b.max.z);
				if (dx * dx + dy * dy + dz * dz <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		static float Dist(float v, float min, float max) { return v < min ? min - v : (v > max ? v - max : 0f); }
	}

	public static class LayerMask
	{
		// the layers that the game names; -1 for another, as in Unity
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "GUI", 8 }, { "DROPITEM_COIN", 9 } };

		public static int NameToLayer(string layerName)
		{
			int n;
			return layers.TryGetValue(layerName, out n) ? n : -1;
		}
	}
}
