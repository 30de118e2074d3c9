// Part of the plain stand-in for the Unity engine (Unity is not available here): the player loop.
// Not a Unity API: the host (the example player or a test) drives frames through EngineLoop and
// creates each scene's root scripts when the game asks for a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public Coroutine handle;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitingOn;
			public float resumeAt;
		}

		private class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		private static string pendingScene;
		private static float fixedAccumulator;

		/// <summary>Called with a scene's name when it loads: the host creates its root objects.</summary>
		public static Action<string> SceneLoader;

		/// <summary>Each scene name as it becomes active.</summary>
		public static readonly List<string> SceneHistory = new List<string>();

		/// <summary>Real seconds each frame lasts (a fixed step).</summary>
		public static float FrameTime = 1f / 60f;

		/// <summary>Set by Application.Quit: the host stops running frames.</summary>
		public static bool QuitRequested;

		/// <summary>Forgets every object, scene, timer and input state: a fresh player.</summary>
		public static void Reset()
		{
			objects.Clear();
			pendingStart.Clear();
			routines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			delayedDestroy.Clear();
			pendingScene = null;
			fixedAccumulator = 0f;
			SceneHistory.Clear();
			SceneLoader = null;
			QuitRequested = false;
			FrameTime = 1f / 60f;
			SceneManager.ResetActiveScene();
			Time.Reset();
			Input.Reset();
			Random.InitState(Environment.TickCount);
		}

		/// <summary>Loads the first scene at once, as the player does at launch.</summary>
		public static void LoadFirstScene(string sceneName)
		{
			pendingScene = sceneName;
			ApplySceneLoad();
		}

		/// <summary>Runs frames until the scaled or real time has passed, or quit is asked.</summary>
		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end - 1e-4f && !QuitRequested)
				Frame();
		}

		/// <summary>Runs frames until the condition holds; false when maxSeconds pass first.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!condition())
			{
				if (Time.realtimeSinceStartup >= end || QuitRequested)
					return false;
				Frame();
			}
			return true;
		}

		public static void Frame()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();

			foreach (MonoBehaviour mb in pendingStart.ToArray())
			{
				pendingStart.Remove(mb);
				if (mb.m_StartCalled || mb.m_Destroyed || !mb.isActiveAndEnabled)
					continue;
				mb.m_StartCalled = true;
				Call(mb, "Start");
			}

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedTimeStep = true;
				Broadcast("FixedUpdate");
				Time.inFixedTimeStep = false;
				StepRoutines(r => r.waitingOn is WaitForFixedUpdate);
			}

			Broadcast("Update");
			RunInvokes();
			StepRoutines(r => !(r.waitingOn is WaitForEndOfFrame) && !(r.waitingOn is WaitForFixedUpdate));
			Broadcast("LateUpdate");
			// No frame is rendered here, so coroutines waiting on WaitForEndOfFrame resume
			// straight after LateUpdate, whereas Unity resumes them only after the frame's
			// rendering.
			StepRoutines(r => r.waitingOn is WaitForEndOfFrame);

			foreach (var entry in delayedDestroy.ToArray())
			{
				if (entry.Key <= Time.time)
				{
					delayedDestroy.Remove(entry);
					destroyQueue.Add(entry.Value);
				}
			}
			foreach (Object o in destroyQueue.ToArray())
				o.DestroyNow();
			destroyQueue.Clear();

			if (pendingScene != null)
				ApplySceneLoad();
		}

		internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

		private static void ApplySceneLoad()
		{
			string sceneName = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.m_DontDestroy)
					go.DestroyNow();
			SceneManager.SetActiveScene(sceneName);
			SceneHistory.Add(sceneName);
			SceneLoader?.Invoke(sceneName);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void RegisterTree(GameObject go)
		{
			if (!objects.Contains(go))
				objects.Add(go);
			foreach (Transform child in go.transform.Children)
				RegisterTree(child.gameObject);
		}

		internal static void Unregister(GameObject go) { objects.Remove(go); }

		internal static IEnumerable<GameObject> AllGameObjects() { return objects.ToArray(); }

		internal static void QueueStart(MonoBehaviour mb)
		{
			if (!pendingStart.Contains(mb))
				pendingStart.Add(mb);
		}

		internal static void DestroyAtEndOfFrame(Object o)
		{
			if (!destroyQueue.Contains(o))
				destroyQueue.Add(o);
		}

		internal static void DestroyLater(Object o, float t) { delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

		private static void Broadcast(string message)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_StartCalled && mb.isActiveAndEnabled)
						Call(mb, message);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			if (!methodCache.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methodCache[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message such as Update; an exception is logged and the loop goes on, as in Unity.</summary>
		internal static void Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null || m.GetParameters().Length != 0)
				return;
			try
			{
				object result = m.Invoke(mb, null);
				if (result is IEnumerator routine && message == "Start")
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner, handle = new Coroutine() };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutine(Coroutine handle) { Finish(routines.FirstOrDefault(r => r.handle == handle)); }

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Finish(routines.FirstOrDefault(r => r.owner == owner && r.stack.Contains(routine)));
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.Where(x => x.owner == owner).ToArray())
				Finish(r);
		}

		private static void Finish(Routine r)
		{
			if (r == null)
				return;
			routines.Remove(r);
			r.handle.isDone = true;
		}

		private static bool Ready(Routine r)
		{
			object w = r.waitingOn;
			if (w == null || w is WaitForEndOfFrame || w is WaitForFixedUpdate)
				return true;
			if (w is WaitForSeconds)
				return Time.time >= r.resumeAt;
			if (w is Coroutine c)
				return c.isDone;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is CustomYieldInstruction custom)
				return !custom.keepWaiting;
			return true;
		}

		private static void StepRoutines(Func<Routine, bool> phase)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || !phase(r) || !Ready(r))
					continue;
				Advance(r);
			}
		}

		/// <summary>Runs the coroutine to its next wait.</summary>
		private static void Advance(Routine r)
		{
			while (true)
			{
				if (r.owner == null || r.stack.Count == 0)
				{
					Finish(r);
					return;
				}
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(r);
					return;
				}
				if (!routines.Contains(r))
					return;
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0)
					{
						Finish(r);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					r.stack.Push(nested);
					continue;
				}
				r.waitingOn = y;
				if (y is WaitForSeconds ws)
					r.resumeAt = Time.time + ws.m_Seconds;
				// A custom instruction that is already done goes on in the same frame, as in Unity.
				if (!(y is CustomYieldInstruction) || !Ready(r))
					return;
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invocations.Any(i => i.owner == owner && i.method == method);
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (!invocations.Contains(i) || i.at > Time.time)
					continue;
				if (i.owner == null)
				{
					invocations.Remove(i);
					continue;
				}
				if (i.repeat > 0f)
					i.at += i.repeat;
				else
					invocations.Remove(i);
				if (i.owner.isActiveAndEnabled || i.repeat <= 0f)
					Call(i.owner, i.method);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool isDone;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }

		/// <summary>
		/// Progress jumps from 0 to 1 once isDone is set, unlike Unity, where it rises step by step
		/// while the operation runs.
		/// </summary>
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}
}
