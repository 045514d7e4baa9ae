// Stand-in for Unity's immediate-mode UnityEngine.GUI (no Unity here): a button is clicked and a text field typed in by the host through Engine.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return Engine.guiClicks.Contains(text); }

		public static string TextField(Rect position, string text) { return Engine.typedText ?? text; }
	}
}
