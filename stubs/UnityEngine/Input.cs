// Stand-in for Unity's UnityEngine.Input, Touch and KeyCode (no Unity here): keys and touches are set by the host through Engine.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }

		public static Touch[] touches { get { return Engine.touches; } }
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	public enum KeyCode
	{
		UpArrow = 273,
		DownArrow = 274,
	}
}
