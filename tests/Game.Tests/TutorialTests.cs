using Control;
using Controller;
using Global;
using Manager;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		static TutorialMain Start(bool skipTutorial)
		{
			EngineLoop.SceneLoader = Player.Scenes.Create;
			GlobalInstance.Instance.SkipLandingTutorial = skipTutorial;
			LoadSceneManager.MoveScene("MainMenu", "Tutorial", false);
			EngineLoop.LoadFirstScene("Loading");
			TutorialMain main = null;
			Assert.True(EngineLoop.RunUntil(() => (main = Object.FindObjectOfType<TutorialMain>()) != null && !GameHost.Get<bool>(main, "isInitScene"), 5f));
			return main;
		}

		[Fact]
		public void Smoke()
		{
			using (new GameHost())
			{
				System.Console.SetError(System.Console.Out);
				TutorialMain main = Start(true);
				EngineLoop.Run(1f);
				System.Console.WriteLine(Time.time);
			}
		}
	}
}
