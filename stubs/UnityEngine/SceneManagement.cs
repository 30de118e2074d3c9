// Part of the plain stand-in for the Unity engine (Unity is not available here): scene switching.
// Scenes are not written: the host creates a scene's root scripts when EngineLoop loads it.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public bool isLoaded { get { return name != null; } }
	}

	public static class SceneManager
	{
		private static Scene s_Active;

		public static Scene GetActiveScene() { return s_Active; }

		/// <summary>The switch happens at the end of the frame, as in Unity.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }

		internal static void SetActiveScene(string sceneName) { s_Active = new Scene { name = sceneName }; }

		internal static void ResetActiveScene() { s_Active = default(Scene); }
	}
}
