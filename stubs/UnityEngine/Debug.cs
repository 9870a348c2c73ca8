// Stand-in for Unity's Debug: messages go to the console only when the environment variable TG_LOG is 1; errors (and exceptions thrown by scripts) are also kept in Debug.errors.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly List<string> errors = new List<string>();
		static readonly bool show = Environment.GetEnvironmentVariable("TG_LOG") == "1";

		public static void Log(object message) { if (show) Console.WriteLine(message); }
		public static void LogWarning(object message) { if (show) Console.WriteLine("Warning: " + message); }
		public static void LogError(object message)
		{
			errors.Add(Convert.ToString(message));
			if (show) Console.Error.WriteLine("Error: " + message);
		}
	}
}
