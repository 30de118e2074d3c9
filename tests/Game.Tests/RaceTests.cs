using System.Collections.Generic;
using System.Linq;
using Cam;
using Control;
using Controller;
using Global;
using Manager;
using UnityEngine;
using UnityEngine.UI;
using WhiteCity;
using Xunit;
using Race = WhiteCity.WhiteCity;

namespace Game.Tests
{
	public class RaceTests
	{
		/// <summary>From the menu's move to the race scene, past the flyover (a key) and the countdown.</summary>
		private static Race StartRace(DroneType drone, int seed = 1)
		{
			Random.InitState(seed);
			EngineLoop.SceneLoader = Player.Scenes.Create;
			GlobalInstance.Instance.RetryGame = false;
			GlobalInstance.Instance.SelectDrone = drone;
			GlobalInstance.Instance.CurrentGameMode = drone == DroneType.LorvovanDrive ? GameMode.Game_Drive : GameMode.Game_Flight;
			LoadSceneManager.MoveScene("MainMenu", "WhiteCity", false);
			return PlayCountdown(true);
		}

		private static Race PlayCountdown(bool pressKey)
		{
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<Race>() != null && !GameHost.Get<bool>(Object.FindObjectOfType<Race>(), "isInitScene"), 10f));
			Race race = Object.FindObjectOfType<Race>();
			if (pressKey)
			{
				Input.SetKey(KeyCode.Space, true);
				EngineLoop.Frame();
				Input.SetKey(KeyCode.Space, false);
			}
			Assert.True(EngineLoop.RunUntil(() => Manager(race).IsPlay, 15f));
			return race;
		}

		private static WhiteCityManager Manager(Race race) { return GameHost.Get<WhiteCityManager>(race, "m_GameManager"); }

		private static CheckPointManager Data(Race race) { return GameHost.Get<CheckPointManager>(race, "m_CheckPointManager"); }

		private static int Course(Race race) { return GameHost.Get<int>(race, "courseNumber"); }

		private static float Limit(Race race) { return GameHost.Get<float>(Manager(race), "checkLimitTime"); }

		private static RaceCheckPoint[] DriveCheckPoints(Race race) { return GameHost.Get<RaceCheckPoint[]>(race, "mDriveCheckPoint"); }

		private static Sprite White(int digit) { return GameHost.Get<Sprite[]>(Object.FindObjectOfType<WhiteCityManager>(), "m_WhiteNumber")[digit]; }

		/// <summary>What the physics engine does when the car enters a trigger.</summary>
		private static void Touch(Component trigger) { trigger.SendMessage("OnTriggerEnter", GameObject.Find("Car").GetComponent<Rigidbody>()); }

		[Fact]
		public void RaceRunsFromStartToFinishAndItsRecordIsShownAsTheBestNextTime()
		{
			using (var host = new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				int course = Course(race);
				List<CheckPointInfo> info = Data(race).driveCheckPointInfo[course];
				Assert.Equal(12, info.Count);
				Assert.InRange(Limit(race), info[0].timeLimit - 0.1f, info[0].timeLimit);

				for (int n = 1; n <= 10; n++)
				{
					EngineLoop.Run(0.5f);
					RaceCheckPoint[] active = DriveCheckPoints(race).Where(c => c.gameObject.activeSelf).ToArray();
					Assert.Equal(n, Assert.Single(active).CheckPointNum);
					Assert.Equal(info[n].position, active[0].transform.localPosition);
					float before = Limit(race);
					Touch(active[0]);
					Assert.Equal(before + info[n].timeLimit, Limit(race), 3);
					Assert.Equal(n == 10, GameObject.Find("FinishPoint") != null);
				}

				EngineLoop.Run(0.5f);
				WhiteCityManager manager = Manager(race);
				Touch(GameObject.Find("FinishPoint").GetComponent<RaceCheckPoint>());
				Assert.False(manager.IsPlay);
				Assert.True(GameHost.Get<GameObject>(race, "m_ResultPopup").activeSelf);
				Assert.True(GameHost.Get<GameObject>(race, "m_TextNewRecord").activeSelf);
				// 5.5 s of race: 0:05.5xx
				Assert.Equal(0, manager.TotalRaceTimeMin);
				Assert.Equal(5, manager.TotalRaceTimeSec);
				Dictionary<string, int> saved = SaveData.Instance.LoadWhiteCityRecordTime(DroneType.LorvovanDrive);
				Assert.Equal(new[] { 0, 5, manager.TotalRaceTimeMilliSec }, new[] { saved["min" + course], saved["sec" + course], saved["milli" + course] });

				race.ButtonPlayAgain();
				race = PlayCountdown(false);
				Assert.Equal(course, Course(race));
				Assert.Same(White(5), GameHost.Get<Image>(Manager(race), "m_BestSecOne").sprite);
				Assert.Same(White(saved["milli" + course] / 100), GameHost.Get<Image>(Manager(race), "m_BestMilliHundred").sprite);
			}
		}
	}
}
