// Stands in for Unity's engine: Time (a frame is 1/60 s of game time; timeScale scales it, 0 stops it).
namespace UnityEngine
{
	public static class Time
	{
		// Seconds of the current frame, scaled
		public static float deltaTime { get; internal set; }

		// Scaled game time since the start
		public static float time { get; internal set; }

		public static float timeScale { get; set; } = 1;
	}
}
