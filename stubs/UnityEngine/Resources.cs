// Stand-in for Unity's UnityEngine.Resources (no Unity here): Load returns what the host registered with Engine.RegisterResource.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object o;
			return Engine.resources.TryGetValue(path, out o) ? o : null;
		}

		public static void UnloadUnusedAssets() { }
	}
}
