// Stand-in for Unity's UnityEngine.Time (no Unity here): the simulated clock that Engine advances by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.frameTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}
}
