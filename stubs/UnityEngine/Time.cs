// Stand-in for Unity's Time: advanced by the host's frames (Host.Frame); deltaTime is scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static int frameCount { get; set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			timeScale = 1f; deltaTime = 0f; unscaledDeltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; frameCount = 0;
		}
	}
}
