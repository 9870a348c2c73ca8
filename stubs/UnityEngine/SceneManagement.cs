// Stand-in for Unity's SceneManagement: LoadScene destroys the objects, runs the set-up that the host registered for the name (Host.RegisterScene), then sends OnLevelWasLoaded.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Host.activeSceneName }; }

		// Inside a frame the load happens at the end of the frame, as in Unity; outside one, at once.
		public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
	}
}
