// Stand-in for Unity's Screen, Resolution and QualitySettings: a 1080x1920 portrait phone screen unless the host sets another with Screen.SetResolution.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		internal static void Reset() { width = 1080; height = 1920; }
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}
}
