// Stand-in for Unity's UnityEngine.Debug and Gizmos (no Unity here): log lines go to Engine.output with their level; editor drawing does nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.output("[Log] " + Text(message)); }

		public static void LogWarning(object message) { Engine.output("[Warning] " + Text(message)); }

		public static void LogError(object message)
		{
			Engine.errorCount++;
			Engine.output("[Error] " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Engine.exceptionCount++;
			string frame = exception.StackTrace == null ? "" : " " + exception.StackTrace.Split('\n')[0].Trim();
			Engine.output("[Exception] " + exception.GetType().FullName + ": " + exception.Message + frame);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
