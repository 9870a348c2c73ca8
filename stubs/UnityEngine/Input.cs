// Stand-in for Unity's Input: keys and touches that the host sets (Host.PressKey, Tap, MoveFinger) for the next frame.
// The phone has no buttons or axes: GetButtonDown is false and GetAxisRaw 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, Z = 122, Home = 278, Menu = 319 }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly List<Vector2> pendingTaps = new List<Vector2>();
		static readonly List<Touch> pendingMoves = new List<Touch>();
		static readonly List<Touch> current = new List<Touch>(), lastTouches = new List<Touch>();
		static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKeyUp(string name)
		{
			foreach (KeyCode k in keysUp) if (k.ToString().ToLowerInvariant() == name.ToLowerInvariant()) return true;
			return false;
		}
		public static bool GetButtonDown(string buttonName) { return false; }
		public static float GetAxisRaw(string axisName) { return 0f; }

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		internal static void PressKey(KeyCode k) { pendingKeys.Add(k); }
		internal static void Tap(Vector2 pos) { pendingTaps.Add(pos); }
		internal static void MoveFinger(Vector2 from, Vector2 to) { pendingMoves.Add(new Touch { fingerId = 0, position = to, deltaPosition = to - from, phase = TouchPhase.Moved }); }

		// Start of a frame: what was down last frame is up now; what the host queued is down now.
		internal static void BeginFrame()
		{
			keysUp.UnionWith(lastKeys); lastKeys.Clear();
			keysDown.UnionWith(pendingKeys); pendingKeys.Clear();
			foreach (Touch t in lastTouches) current.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
			lastTouches.Clear();
			foreach (Vector2 p in pendingTaps) current.Add(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
			pendingTaps.Clear();
			current.AddRange(pendingMoves); pendingMoves.Clear();
		}

		// End of a frame: the edges are cleared.
		internal static void EndFrame()
		{
			lastKeys.UnionWith(keysDown);
			foreach (Touch t in current) if (t.phase == TouchPhase.Began) lastTouches.Add(t);
			keysDown.Clear(); keysUp.Clear(); current.Clear();
		}

		internal static void Reset()
		{
			pendingKeys.Clear(); keysDown.Clear(); keysUp.Clear(); pendingTaps.Clear(); pendingMoves.Clear(); current.Clear(); lastTouches.Clear(); lastKeys.Clear();
		}
	}
}
