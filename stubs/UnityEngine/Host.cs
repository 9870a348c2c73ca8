// Stand-in for the Unity player's side: the frame loop, the object registry, messages, coroutines, Invoke, scenes and input that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool inFrame, endOfFramePhase;
		static string pendingScene;
		internal static string activeSceneName = "";

		public static event Action<float> PhysicsStep;
		public static event Action TweenStep;
		public static event Action Resetting;

		// ---- the frame loop ----

		public static void Frame(float dt = 1f / 60f)
		{
			inFrame = true;
			try
			{
				Time.Advance(dt);
				Input.BeginFrame();
				foreach (Behaviour b in behaviours.ToArray())
				{
					if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
					b.started = true;
					if (Message(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
				}
				// Physics steps once a frame by deltaTime, and no FixedUpdate message is sent;
				// Unity instead steps physics and sends FixedUpdate at a fixed timestep, zero or
				// more times a frame.
				PhysicsStep?.Invoke(Time.deltaTime);
				foreach (Behaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Message(b, "Update");
				RunCoroutines(false);
				RunInvokes();
				TweenStep?.Invoke();
				foreach (Behaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
				endOfFramePhase = true;
				// End-of-frame coroutines run before the objects destroyed this frame are removed,
				// so they can still reach those objects; in Unity they run after rendering, when
				// destroyed objects are already gone.
				RunCoroutines(true);
				endOfFramePhase = false;
				FlushDestroyed();
				if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoadScene(s); }
				Input.EndFrame();
			}
			finally { inFrame = false; endOfFramePhase = false; }
		}

		public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Frame(dt); }

		public static void Seconds(float seconds, float dt = 1f / 60f)
		{
			float end = Time.realtimeSinceStartup + seconds - dt * 0.001f;
			while (Time.realtimeSinceStartup < end) Frame(dt);
		}

		// A new start of the player: everything goes; the first scene (the loader) has the given name.
		public static void Reset(string firstScene = "")
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); kept.Clear();
			pendingScene = null; activeSceneName = firstScene;
			Time.Reset(); Input.Reset(); Screen.Reset(); Application.Reset(); PlayerPrefs.Forget();
			Resetting?.Invoke();
			Debug.errors.Clear();
		}

		// ---- objects ----

		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Attach(Component c) { if (c is Behaviour b) behaviours.Add(b); }
		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		public static IEnumerable<T> Live<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in objects)
				if (!go.destroyed) foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
			return list;
		}

		internal static void QueueDestroy(Object o) { if (!destroyQueue.Exists(x => ReferenceEquals(x, o))) destroyQueue.Add(o); }

		static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !(c is Transform)) DestroyComponentNow(c);
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy) GameObject.Deactivate(go);
			DestroyTree(go);
			go.transform.DetachFromParent();
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponentNow(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
			go.transform.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponentNow(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				if (b.onEnableCalled) { b.onEnableCalled = false; Message(b, "OnDisable"); }
				if (b.awoken) Message(b, "OnDestroy");
				behaviours.Remove(b);
				StopCoroutines(b);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methods[(type, name)] = m;
			return m;
		}

		// Calls the message if the component has it; an exception is logged (Debug.errors) and the frame goes on, as in Unity.
		internal static object Message(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { LogException(c, name, e.InnerException); return null; }
		}

		static void LogException(Component c, string where, Exception e)
		{
			Debug.LogError(c.GetType().Name + "." + where + " on \"" + c.name + "\": " + e);
		}

		// A message to every live, enabled MonoBehaviour, as Unity sends the application's and the scene's messages.
		static void Broadcast(string message, object arg = null)
		{
			foreach (Behaviour b in behaviours.ToArray()) if (b is MonoBehaviour && b.isActiveAndEnabled) Message(b, message, arg);
		}

		public static void Send(GameObject go, string message, object arg = null)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Message(mb, message, arg);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object waitingFor = co.waitingFor;
			if (waitingFor is WaitForEndOfFrame) return endOfFrame && !(co.yieldedAtEndOfFrame && co.yieldedFrame == Time.frameCount);
			if (endOfFrame) return false;
			if (waitingFor is Coroutine other) return other.done;
			if (co.yieldedFrame == Time.frameCount) return false;
			if (waitingFor is CustomYieldInstruction custom) return !custom.keepWaiting;
			if (waitingFor is WaitForSeconds) return Time.time >= co.resumeAt;
			return true;
		}

		// Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(co.owner, "coroutine", e); co.done = true; return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingFor = yielded;
				co.yieldedFrame = Time.frameCount;
				co.yieldedAtEndOfFrame = endOfFramePhase;
				if (yielded is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
				return;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay) { invokes.Add((mb, name, Time.time + delay)); }
		internal static bool IsInvoking(MonoBehaviour mb, string name) { return invokes.Exists(inv => ReferenceEquals(inv.mb, mb) && inv.name == name); }

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at) continue;
				invokes.Remove(inv);
				if (Find(inv.mb.GetType(), inv.name) == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
				else Message(inv.mb, inv.name);
			}
		}

		// ---- scenes ----

		public static void RegisterScene(string name, Action setUp)
		{
			scenes[name] = setUp;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		internal static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			if (inFrame) pendingScene = name; else DoLoadScene(name);
		}

		static void DoLoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
			destroyQueue.Clear();
			activeSceneName = name;
			scenes[name]();
			Broadcast("OnLevelWasLoaded", SceneIndex(name));
		}

		// ---- the player leaving the app ----

		// The player leaves the app (true) or comes back to it (false).
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		// The player quits the app: OnApplicationQuit, then the objects are gone.
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
		}

		// ---- input for the next frame ----

		public static void PressKey(KeyCode k) { Input.PressKey(k); }
		public static void Tap(Vector2 screenPos) { Input.Tap(screenPos); }
		public static void MoveFinger(Vector2 from, Vector2 to) { Input.MoveFinger(from, to); }
	}
}
