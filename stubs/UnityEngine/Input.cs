// Stand-in for Unity's UnityEngine.Input, Touch and KeyCode (no Unity here): touches are set by the host through Engine; keys are read only in the editor, which the game never is here, so no key is down.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }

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
