using System.IO;
using System.Linq;
using Global;
using Manager;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootChainRunsFromStartToMainMenuAndWritesPlayData()
		{
			using (var host = new GameHost())
			{
				EngineLoop.SceneLoader = Player.Scenes.Create;
				EngineLoop.LoadFirstScene("Start");

				Assert.True(EngineLoop.RunUntil(() => GlobalInstance.Instance.SceneLoadComplete && EngineLoop.SceneHistory.Contains("MainMenu"), 10f));

				Assert.Equal(new[] { "Start", "Init", "Loading", "MainMenu" }, EngineLoop.SceneHistory);
				Assert.True(File.Exists(Path.Combine(host.PersistentDataPath, "playdata.sav")));
				Assert.NotNull(GlobalInstance.Instance.UIFont);
				Assert.NotNull(GameObject.Find("mainmenu(Clone)"));
				// Init waits for the font and three seconds; StartScene waits one.
				Assert.True(Time.time > 4f);

				// A tap passes the first run's title; the stage bars and the exit popup show the player's language.
				var menu = Object.FindObjectOfType<Menu.MainMenu>();
				Input.Touches.Add(new Touch { phase = TouchPhase.Began });
				Assert.True(EngineLoop.RunUntil(() => !GameHost.Get<bool>(menu, "isTitle"), 10f));
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.Run(0.05f);
				Assert.Equal(new[] { "White City", "Landing Tutorial", "Exit" },
					GameHost.Get<Text[]>(menu, "m_SelectGameText").Take(2).Concat(new[] { GameObject.Find("MainMenu/PopupExit/Text").GetComponent<Text>() }).Select(label => label.text));
			}
		}

		private static VideoPlayer StartIntro()
		{
			EngineLoop.SceneLoader = Player.Scenes.Create;
			EngineLoop.LoadFirstScene("Intro");
			return Object.FindObjectOfType<VideoPlayer>();
		}

		[Fact]
		public void IntroMovesOnWhenTheVideoEnds()
		{
			using (new GameHost())
			{
				VideoPlayer video = StartIntro();
				EngineLoop.Run(1f);
				Assert.True(Object.FindObjectOfType<RawImage>().enabled);
				Assert.Same(video.texture, Object.FindObjectOfType<RawImage>().texture);
				Assert.Equal(new[] { "Intro" }, EngineLoop.SceneHistory);

				Assert.True(EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Contains("MainMenu"), (float)video.length + 1f));
				Assert.True(Time.time >= video.length);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void IntroSkipsOnAClickOrATapOnlyAfterAFifthOfASecond(bool tap)
		{
			using (new GameHost())
			{
				StartIntro();
				if (tap)
					Input.Touches.Add(new Touch { phase = TouchPhase.Stationary });
				else
					Input.SetMouseButton(0, true);
				EngineLoop.Run(0.15f);
				Assert.Equal(new[] { "Intro" }, EngineLoop.SceneHistory);

				EngineLoop.Run(0.1f);
				Assert.Equal("Loading", EngineLoop.SceneHistory[1]);
			}
		}

		/// <summary>Wakes before the scene's GlobalInstance and reads it, as MainMenu's Awake does.</summary>
		private class ReadsGlobalOnAwake : MonoBehaviour
		{
			public GlobalInstance read;

			void Awake() { read = GlobalInstance.Instance; }
		}

		[Fact]
		public void GlobalInstanceReadBeforeItsOwnAwakeIsInitialized()
		{
			using (new GameHost())
			{
				// The host's instance goes, so that the scene's own is the one found.
				Object.DestroyImmediate(GlobalInstance.Instance.gameObject);
				typeof(GlobalInstance).GetField("mInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
				var scene = new GameObject("Global Instance");
				scene.SetActive(false);
				ReadsGlobalOnAwake reader = scene.AddComponent<ReadsGlobalOnAwake>();
				GlobalInstance global = scene.AddComponent<GlobalInstance>();
				scene.SetActive(true);

				Assert.Same(global, reader.read);
				Assert.Same(global, GlobalInstance.Instance);
				Assert.NotNull(global.ControllerLeft);
				Assert.NotNull(global.ControllerRight);
			}
		}

		[Fact]
		public void LoadPlayDataReadsStoredValuesBack()
		{
			using (var host = new GameHost())
			{
				File.WriteAllText(Path.Combine(host.PersistentDataPath, "playdata.sav"),
					"{\"items\":[{\"key\":\"playcamera\",\"value\":\"" + CameraType.Camera_Third + "\"},{\"key\":\"landingtutorialskip\",\"value\":\"True\"},{\"key\":\"landingscore\",\"value\":\"7\"}]}");

				SaveData.Instance.LoadPlayData();

				Assert.Equal(CameraType.Camera_Third, GlobalInstance.Instance.CurrentCamera);
				Assert.True(GlobalInstance.Instance.SkipLandingTutorial);
				Assert.Equal(7, GlobalInstance.Instance.BestLandingScore);
			}
		}

		[Fact]
		public void LoadPlayDataWritesTheCurrentValuesWhenNoFileExists()
		{
			using (var host = new GameHost())
			{
				GlobalInstance.Instance.BestLandingScore = 4;
				GlobalInstance.Instance.SkipLandingTutorial = true;

				SaveData.Instance.LoadPlayData();
				GlobalInstance.Instance.BestLandingScore = 0;
				GlobalInstance.Instance.SkipLandingTutorial = false;
				SaveData.Instance.LoadPlayData();

				Assert.Equal(4, GlobalInstance.Instance.BestLandingScore);
				Assert.True(GlobalInstance.Instance.SkipLandingTutorial);
			}
		}

		[Fact]
		public void LoadSceneManagerSwitchesSceneThenMarksLoadComplete()
		{
			using (new GameHost())
			{
				EngineLoop.SceneLoader = Player.Scenes.Create;
				EngineLoop.LoadFirstScene("Start");
				LoadSceneManager.MoveScene("Start", "WhiteCity", false);
				EngineLoop.Frame();
				Assert.Equal("Loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.False(GlobalInstance.Instance.SceneLoadComplete);

				Assert.True(EngineLoop.RunUntil(() => GlobalInstance.Instance.SceneLoadComplete, 5f));
				Assert.Equal("WhiteCity", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.Equal(1, LoadSceneManager.Instance.AssetCount);
				Assert.NotNull(GameObject.Find("whitecity(Clone)"));

				// With the skip flag the switch is immediate and nothing is loaded.
				LoadSceneManager.MoveScene("WhiteCity", "MainMenu", true);
				EngineLoop.Frame();
				EngineLoop.Frame();
				EngineLoop.Frame();
				Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.True(GlobalInstance.Instance.SceneLoadComplete);
				Assert.Equal(0, LoadSceneManager.Instance.AssetCount);
			}
		}
	}
}
