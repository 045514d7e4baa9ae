// Stand-in for Unity's immediate-mode UnityEngine.GUI (no Unity here): a button is clicked and a text field typed in by the host through Engine.
namespace UnityEngine
{
	public static class GUI
	{
		// the host names a button by its label or the label's start ("Distance" for "Distance : 200")
		public static bool Button(Rect position, string text)
		{
			foreach (string label in Engine.guiClicks)
				if (text.StartsWith(label)) return true;
			return false;
		}

		public static string TextField(Rect position, string text) { return Engine.typedText ?? text; }
	}
}
