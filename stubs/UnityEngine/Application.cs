// Stand-in for Unity's Application: an Android phone; persistentDataPath from the environment variable TG_DATA_PATH (default: a folder under the temp dir); OpenURL is recorded for the host.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22,
		Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Thai = 36, Vietnamese = 39,
		ChineseSimplified = 40, ChineseTraditional = 41
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string lastOpenedURL;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("TG_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "tg_data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url) { lastOpenedURL = url; }

		internal static void Reset() { systemLanguage = SystemLanguage.English; targetFrameRate = -1; lastOpenedURL = null; }
	}
}
