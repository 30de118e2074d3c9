// Part of the plain stand-in for the Unity engine (Unity is not available here): Time, Input,
// Screen, Application, Debug and Random. Members marked "host" are not Unity's: the example player
// and the tests use them to set what a real player would read from the machine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		private static float s_DeltaTime;

		/// <summary>Inside FixedUpdate this is fixedDeltaTime, as in Unity.</summary>
		public static float deltaTime
		{
			get { return inFixedTimeStep ? fixedDeltaTime : s_DeltaTime; }
			private set { s_DeltaTime = value; }
		}

		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static bool inFixedTimeStep { get; internal set; }

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			realtimeSinceStartup += step;
			unscaledTime += step;
			time += deltaTime;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		private static readonly bool[] buttons = new bool[3];
		private static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		private static readonly bool[] frameButtons = new bool[3];

		/// <summary>host: the touches of this frame.</summary>
		public static readonly List<Touch> Touches = new List<Touch>();

		/// <summary>host: holds a key down from the next frame until released.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		/// <summary>host: holds a mouse button down from the next frame until released.</summary>
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

		internal static void Reset()
		{
			keys.Clear();
			previousKeys.Clear();
			frameKeys.Clear();
			Touches.Clear();
			for (int i = 0; i < buttons.Length; i++)
				buttons[i] = frameButtons[i] = false;
		}

		internal static void BeginFrame()
		{
			previousKeys.Clear();
			previousKeys.UnionWith(frameKeys);
			frameKeys.Clear();
			frameKeys.UnionWith(keys);
			Array.Copy(buttons, frameButtons, buttons.Length);
		}

		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key) && !previousKeys.Contains(key); }

		/// <summary>A touch that is down reads as button 0 (Unity's simulateMouseWithTouches, on by default).</summary>
		public static bool GetMouseButton(int button)
		{
			return frameButtons[button] || (button == 0 && Touches.Exists(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled));
		}

		public static bool anyKey
		{
			get { return frameKeys.Count > 0 || Array.IndexOf(frameButtons, true) >= 0 || GetMouseButton(0); }
		}

		public static int touchCount { get { return Touches.Count; } }

		public static Touch GetTouch(int index) { return Touches[index]; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		Return = 13,
		Mouse0 = 323
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXDashboardPlayer = 4,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Korean = 23
	}

	public static class Application
	{
		private static string s_DataPath;
		private static string s_PersistentDataPath;

		/// <summary>src/ of this checkout, which plays Unity's Assets folder; the host may set it.</summary>
		public static string dataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
					{
						for (DirectoryInfo d = new DirectoryInfo(start); d != null && s_DataPath == null; d = d.Parent)
						{
							if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
								s_DataPath = Path.Combine(d.FullName, "src").Replace('\\', '/');
						}
					}
				}
				return s_DataPath;
			}
			set { s_DataPath = value; }
		}

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		/// <summary>A writable folder; the host sets it (tests give a temporary one).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DroneGame").Replace('\\', '/');
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string absoluteURL { get { return ""; } }

		/// <summary>Records that quit was asked; the host's loop stops.</summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	public static class Random
	{
		private static System.Random s_Generator = new System.Random();
		private static int s_Seed = Environment.TickCount;

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Generator = new System.Random(seed);
		}

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		/// <summary>Between 0 and 1, both included.</summary>
		public static float value { get { return (float)(s_Generator.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		/// <summary>max excluded (unless equal to min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Generator.Next(min, max); }

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
