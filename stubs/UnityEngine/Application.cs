// Stand-in for Unity's UnityEngine.Application (no Unity here): scene loading through Engine's registered scenes; a player build that is playing.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Engine.persistentDataPath); return Engine.persistentDataPath; }
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAsync(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
