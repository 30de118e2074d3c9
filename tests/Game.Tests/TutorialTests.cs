/*
 * Tests the Tutorial scene's guided landing lesson and its timed landing game. Each test loads the
 * scene through Loading, the way the menu does, then drives it through its buttons, simulated
 * touches and keys, and private fields read or set by reflection. Start and Ready cache the
 * scene's main objects. TakeOff, Land, FlyTo and Expire are building blocks that move the drone or
 * the landing timer by a step. Tests then check scores and saved data, the time limit bands, the
 * lesson's step sequence, button gating, flight control, the pause menu, the guide arrow and the
 * touch sticks. Every test runs inside its own GameHost.
 */
using System;
using Control;
using Controller;
using Global;
using Manager;
using Tutorial;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The landing tutorial and the timed landing game, in the Tutorial scene the start builds.</summary>
	public class TutorialTests
	{
		/// <summary>
		/// Ready fills these each time a TutorialMain finishes setup. After a scene restart they
		/// point at new objects, which tests detect by comparing main with the earlier instance.
		/// </summary>
		TutorialMain main;
		TutorialTouchPad pad;
		TutorialFlightControl flight;
		Transform drone;
		HeliPad heliPad;
		TutorialManager manager;

		/// <summary>Moves to the Tutorial scene through the Loading scene, as the menu does, until TutorialMain is set up.</summary>
		void Start(bool skipTutorial)
		{
			// SkipLandingTutorial is set before loading so that TutorialMain starts in lesson or
			// game mode. Setup must finish within 5 s of game time.
			EngineLoop.SceneLoader = Player.Scenes.Create;
			GlobalInstance.Instance.SkipLandingTutorial = skipTutorial;
			LoadSceneManager.MoveScene("MainMenu", "Tutorial", false);
			EngineLoop.LoadFirstScene("Loading");
			Assert.True(EngineLoop.RunUntil(Ready, 5f));
		}

		bool Ready()
		{
			main = Object.FindObjectOfType<TutorialMain>();
			// isInitScene stays true until TutorialMain's setup is done. Until then Ready returns
			// false and leaves the fields unchanged.
			if (main == null || GameHost.Get<bool>(main, "isInitScene"))
				return false;
			pad = GameHost.Get<TutorialTouchPad>(main, "m_Controller");
			flight = GameHost.Get<TutorialFlightControl>(main, "mDroneControl");
			drone = GameHost.Get<Transform>(main, "mDrone");
			heliPad = GameHost.Get<HeliPad>(main, "mHeliPad");
			manager = GameHost.Get<TutorialManager>(main, "mTutorialManager");
			return true;
		}

		T Get<T>(string field) { return GameHost.Get<T>(main, field); }

		void TakeOff()
		{
			pad.ButtonTakeoff();
			// 0.6 s covers the half-second climb that follows a takeoff.
			EngineLoop.Run(0.6f);
			Assert.True(flight.IsFlight);
		}

		/// <summary>Lands just above the point and tells TutorialMain so, as the pad's collision would.</summary>
		void Land(Vector3 point)
		{
			pad.ButtonLanding();
			// 0.02 above the point is within the 0.05 of ground at which a landing ends. The
			// landing is then reported by hand.
			drone.position = point + new Vector3(0f, 0.02f, 0f);
			Assert.True(EngineLoop.RunUntil(() => !flight.IsFlight, 1f));
			main.DroneLanding(true);
		}

		/// <summary>Puts the drone at a point for one frame of the lesson's checks.</summary>
		void FlyTo(float? x = null, float? y = null, float? z = null)
		{
			Vector3 p = drone.position;
			drone.position = new Vector3(x ?? p.x, y ?? p.y, z ?? p.z);
			EngineLoop.Frame();
		}

		void Expire()
		{
			// Setting the countdown to 0.01 makes it run out on the next frame. The game then sets
			// a fresh limit, which is what the > 1 check waits for.
			Player.Scenes.Set(main, "checkPlayDeltaTime", 0.01f);
			Assert.True(EngineLoop.RunUntil(() => Get<float>("checkPlayDeltaTime") > 1f, 1f));
			// Lets FindHelipadPosition pick the next spot, as the 40 s between expiries would.
			EngineLoop.Run(0.5f);
		}

		/// <summary>Reads playdata.sav back over changed values, as the next run would.</summary>
		static void AssertSaved(bool skipTutorial, int bestScore)
		{
			// Both globals are set to values different from the expected ones first, so the
			// equality checks prove they came from the file.
			GlobalInstance.Instance.SkipLandingTutorial = !skipTutorial;
			GlobalInstance.Instance.BestLandingScore = -1;
			SaveData.Instance.LoadPlayData();
			Assert.Equal(skipTutorial, GlobalInstance.Instance.SkipLandingTutorial);
			Assert.Equal(bestScore, GlobalInstance.Instance.BestLandingScore);
		}

		[Fact]
		public void LandingHeldPastThreeAndAHalfSecondsScoresAndSavesTheBest()
		{
			using (new GameHost())
			{
				Start(true);
				Assert.False(Get<bool>("isCheckLandingTime"));
				TakeOff();
				// The countdown starts at the first takeoff: 40 s at score 0.
				Assert.InRange(Get<float>("checkPlayDeltaTime"), 39.3f, 39.5f);

				Land(heliPad.GetLandingPosition(Get<int>("prevEnabledHelipadIndex")));
				// 3.3 s on the pad is not enough, and the next 0.5 s crosses 3.5 s, raising the
				// count to 1.
				EngineLoop.Run(3.3f);
				Assert.Equal(0, Get<int>("currentLandingCount"));
				Assert.True(EngineLoop.RunUntil(() => Get<int>("currentLandingCount") == 1, 0.5f));

				Assert.Equal(1, GlobalInstance.Instance.BestLandingScore);
				AssertSaved(true, 1);
				// Scoring sends the drone back to the start and shows the new score on the second
				// score image.
				Assert.Equal(Player.TutorialScene.DroneStart, drone.position);
				Assert.Equal("White1", GameHost.Get<UnityEngine.UI.Image[]>(main, "m_LandingScore")[1].sprite.name);
				// The next limit is set at the next takeoff.
				Assert.False(Get<bool>("isCheckLandingTime"));
			}
		}

		[Fact]
		public void LiftingOffBeforeThreeAndAHalfSecondsScoresNothing()
		{
			using (new GameHost())
			{
				Start(true);
				TakeOff();
				Land(heliPad.GetLandingPosition(0));
				EngineLoop.Run(2f);
				// Reporting lift-off 2 s into the landing cancels it. The count stays 0, its
				// display stays hidden, and the timer keeps running.
				main.DroneLanding(false);
				EngineLoop.Run(3f);
				Assert.Equal(0, Get<int>("currentLandingCount"));
				Assert.False(Get<GameObject>("m_LandingCount").activeSelf);
				Assert.True(Get<bool>("isCheckLandingTime"));
			}
		}

		[Theory]
		[InlineData(0, 40f)]
		[InlineData(30, 30f)]
		[InlineData(75, 15f)]
		[InlineData(76, 15f)]
		[InlineData(99, 15f)]
		[InlineData(100, 14f)]
		[InlineData(110, 14f)]
		[InlineData(111, 13f)]
		[InlineData(121, 12f)]
		[InlineData(131, 11f)]
		[InlineData(141, 10f)]
		[InlineData(500, 10f)]
		public void TimeLimitFollowsTheScoreBandsOncePerReset(int score, float seconds)
		{
			using (new GameHost())
			{
				Start(true);
				// Per the data: 0 gives 40 s and 30 gives 30 s. Scores 75 to 99 give 15 s, 100 to
				// 110 give 14 s and 111 gives 13 s, then one second less per further 10 points,
				// down to 10 s from 141 up.
				Player.Scenes.Set(main, "currentLandingCount", score);
				GameHost.Call(main, "CalculateLandingLimitTime");
				Assert.Equal(seconds, Get<float>("checkPlayDeltaTime"));
				Assert.True(Get<bool>("isCheckLandingTime"));

				// While isCheckLandingTime is set, a second call keeps the first limit even though
				// the score is now in another band.
				Player.Scenes.Set(main, "currentLandingCount", score + 40);
				GameHost.Call(main, "CalculateLandingLimitTime");
				Assert.Equal(seconds, Get<float>("checkPlayDeltaTime"));
			}
		}

		[Fact]
		public void EveryThirdExpiryInARowCostsAPointNeverBelowZero()
		{
			using (new GameHost())
			{
				Start(true);
				TakeOff();
				// With score 1, two expiries leave it alone and count 2. The third costs the point
				// and resets the count. Three more leave the score at 0.
				Player.Scenes.Set(main, "currentLandingCount", 1);
				Expire();
				Expire();
				Assert.Equal(1, Get<int>("currentLandingCount"));
				Assert.Equal(2, Get<int>("playtimeOverCount"));
				Expire();
				Assert.Equal(0, Get<int>("currentLandingCount"));
				Assert.Equal(0, Get<int>("playtimeOverCount"));
				for (int i = 0; i < 3; i++)
					Expire();
				Assert.Equal(0, Get<int>("currentLandingCount"));

				// Each expiry moved the pad to a spot outside the box around the start.
				Vector3 moved = heliPad.GetWorldPosition(Get<int>("prevEnabledHelipadIndex"));
				// The pad must lie outside -0.7 < x < 0.7, -1.7 < z < 0.7.
				Assert.False(moved.x > -0.7f && moved.x < 0.7f && moved.z > -1.7f && moved.z < 0.7f);
			}
		}

		[Fact]
		public void GuidedLessonLeadsPadByPadThenSavesAndRestartsInGameMode()
		{
			using (new GameHost())
			{
				Start(false);
				Vector3[] p = { heliPad.GetLandingPosition(0), heliPad.GetLandingPosition(1), heliPad.GetLandingPosition(2) };
				// Each landing must reach the given detailed step within 5 s. One more frame then
				// runs before the next takeoff.
				Action<int> landed = step =>
				{
					Assert.True(EngineLoop.RunUntil(() => manager.TutorialDetailedStep == step, 5f));
					EngineLoop.Frame();
				};
				Assert.Equal(1, manager.TutorialDetailedStep);

				// Pad 0: up, forward, right, down, land.
				TakeOff();
				// Climbing 1 m above the pad finishes step 1. Each following FlyTo finishes one
				// axis step, and dropping to 0.03 above the pad brings the lesson to step 5.
				FlyTo(y: p[0].y + 1f);
				Assert.Equal(2, manager.TutorialDetailedStep);
				FlyTo(z: p[0].z);
				FlyTo(x: p[0].x);
				FlyTo(y: p[0].y + 0.03f);
				Assert.Equal(5, manager.TutorialDetailedStep);
				Land(p[0]);
				landed(7);
				Assert.Equal(2, manager.TutorialStep);

				// Pad 1: up, left, forward, down, land.
				TakeOff();
				FlyTo(y: p[1].y + 1f);
				FlyTo(x: p[1].x);
				FlyTo(z: p[1].z);
				FlyTo(y: p[1].y + 0.03f);
				Assert.Equal(11, manager.TutorialDetailedStep);
				Land(p[1]);
				landed(13);

				// Pad 2: up, back, turn, forward, down, land.
				TakeOff();
				FlyTo(y: p[2].y + 1f);
				FlyTo(z: p[2].z);
				// Turning to a heading of 260 degrees finishes the turn step.
				drone.localEulerAngles = new Vector3(0f, 260f, 0f);
				EngineLoop.Frame();
				Assert.Equal(16, manager.TutorialDetailedStep);
				FlyTo(x: p[2].x - 0.01f);
				FlyTo(y: p[2].y + 0.03f);
				Land(p[2]);
				landed(20);
				Assert.Equal(4, manager.TutorialStep);

				// Free flight: land on each pad in turn.
				for (int i = 0; i < 3; i++)
				{
					// Each free-flight takeoff waits until the start button's image accepts
					// raycasts again. Landing on pads 0, 1 and 2 reaches steps 22, 25 and 27.
					Assert.True(EngineLoop.RunUntil(() => GameHost.Get<GameObject>(pad, "m_ButtonStart").GetComponent<UnityEngine.UI.Image>().raycastTarget, 2f));
					TakeOff();
					Land(p[i]);
					landed(i < 2 ? 22 + 3 * i : 27);
				}
				// Finishing the lesson switches to game mode and saves it, with the best score
				// still 0.
				Assert.True(GlobalInstance.Instance.SkipLandingTutorial);
				AssertSaved(true, 0);

				TutorialMain lesson = main;
				Assert.True(EngineLoop.RunUntil(() => Ready() && main != lesson, 5f));
				// The restart reloads Tutorial without passing through Loading again, and the new
				// scene runs in game mode.
				Assert.Equal(new[] { "Loading", "Tutorial", "Tutorial" }, EngineLoop.SceneHistory);
				Assert.False(manager.TutorialControl);
				Assert.NotNull(GameObject.Find("TextGameStart2"));
			}
		}

		[Theory]
		[InlineData(1, true, false)]
		[InlineData(3, true, false)]
		[InlineData(5, false, true)]
		[InlineData(11, false, true)]
		[InlineData(18, false, true)]
		public void LessonStepsGateTheTakeoffAndLandingButtons(int detailedStep, bool takeoff, bool landing)
		{
			using (new GameHost())
			{
				Start(false);
				// Per the data, steps 1 and 3 allow only takeoff, and steps 5, 11 and 18 allow
				// only landing.
				manager.TutorialDetailedStep = detailedStep;
				pad.ButtonTakeoff();
				Assert.Equal(takeoff, flight.IsFlight);
				pad.ButtonLanding();
				Assert.Equal(landing, GameHost.Get<bool>(flight, "isLanding"));
			}
		}

		[Fact]
		public void FlightControlTakesOffAndLandsOnlyOnGroundAfterTheClimb()
		{
			using (new GameHost())
			{
				Start(true);
				// The first AudioSource is the engine sound, and PropBlur0's renderer shows the
				// spinning props. Both follow the flight state.
				var engine = flight.GetComponents<AudioSource>()[0];
				var blur = flight.transform.Find("PropBlur0").GetComponent<MeshRenderer>();
				pad.ButtonTakeoff();
				Assert.True(flight.IsFlight);
				Assert.True(engine.isPlaying);
				Assert.True(blur.enabled);

				// Landing during the half-second climb waits for it to end.
				pad.ButtonLanding();
				EngineLoop.Run(0.3f);
				Assert.True(flight.IsFlight);
				Assert.True(EngineLoop.RunUntil(() => !flight.IsFlight, 0.5f));
				Assert.False(engine.isPlaying);
				Assert.False(blur.enabled);

				// In the air, landing goes on until ground is within 0.05 below.
				TakeOff();
				drone.position = new Vector3(0f, 1f, -0.5f);
				pad.ButtonLanding();
				EngineLoop.Run(1f);
				Assert.True(flight.IsFlight);
				// 0.04 is within the 0.05 ground distance, so the landing ends.
				drone.position = new Vector3(0f, 0.04f, -0.5f);
				Assert.True(EngineLoop.RunUntil(() => !flight.IsFlight, 0.2f));
			}
		}

		[Fact]
		public void PauseMenuStopsTimeAndItsButtonsDoWhatTheySay()
		{
			using (new GameHost())
			{
				Start(true);
				var menu = GameHost.Get<GameObject>(main, "m_PlayMenu");
				// Holding Escape for one frame opens the menu and stops time. In game mode the
				// menu offers the lesson rather than the skip, and the music stops.
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.Frame();
				Input.SetKey(KeyCode.Escape, false);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(menu.activeSelf);
				Assert.True(GameHost.Get<GameObject>(main, "m_ButtonTutorial").activeSelf);
				Assert.False(GameHost.Get<GameObject>(main, "m_ButtonTutorialSkip").activeSelf);
				Assert.False(GameHost.Get<AudioSource>(main, "m_BGM").isPlaying);

				main.ButtonContinue();
				Assert.Equal(1f, Time.timeScale);
				Assert.False(menu.activeSelf);
				Assert.True(GameHost.Get<AudioSource>(main, "m_BGM").isPlaying);

				main.ButtonPlayMenu();
				// ButtonExit only raises QuitRequested. It is cleared so the menu button can be
				// tested next. ButtonMenu restores time and reaches MainMenu within 3 s.
				main.ButtonExit();
				Assert.True(EngineLoop.QuitRequested);
				EngineLoop.QuitRequested = false;
				main.ButtonMenu();
				Assert.Equal(1f, Time.timeScale);
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Contains("MainMenu"), 3f));
			}
		}

		[Theory]
		[InlineData(true, "ButtonTutorial", false)]
		[InlineData(false, "ButtonTutorialSkip", true)]
		public void PauseMenuSwitchesBetweenLessonAndGameAndRestarts(bool skipTutorial, string button, bool skipAfter)
		{
			using (new GameHost())
			{
				Start(skipTutorial);
				TutorialMain before = main;
				main.ButtonPlayMenu();
				// From game mode, ButtonTutorial saves skip as false. From the lesson,
				// ButtonTutorialSkip saves it as true. Either way the scene reloads, in the other
				// mode.
				GameHost.Call(main, button);
				Assert.Equal(1f, Time.timeScale);
				AssertSaved(skipAfter, 0);
				Assert.True(EngineLoop.RunUntil(() => Ready() && main != before, 5f));
				Assert.Equal(!skipAfter, manager.TutorialControl);
			}
		}

		[Fact]
		public void ArrowPointsAtThePadInTheCameraHeadingAndGoesOverThePad()
		{
			using (new GameHost())
			{
				Start(false);
				// These free-flight steps turn on the guide, which is pointed at pad 0.
				manager.TutorialStep = 4;
				manager.TutorialDetailedStep = 20;
				Vector3 target = heliPad.GetLandingPosition(0);
				heliPad.GetComponent<HeliPadGuide>().SetHeliPadPosition(target);
				TakeOff();
				var guide = GameHost.Get<FlightGuide>(main, "m_Guide");

				// The pad lies ahead (+z); the camera, turned to the drone, looks along +x: the arrow says left.
				drone.position = new Vector3(target.x, 1f, target.z - 2f);
				EngineLoop.Run(0.1f);
				// The camera's heading must lie within 45 to 135 degrees, that is, roughly along
				// +x.
				Assert.InRange(GameObject.Find("MainCamera").transform.eulerAngles.y, 45f, 135f);
				Assert.True(guide.m_Arrow.activeSelf);
				Assert.Equal(guide.arrowLeft, GameHost.Get<string>(guide, "m_sAniName"));

				// Directly over the pad, 0.5 up, the arrow hides.
				drone.position = new Vector3(target.x, target.y + 0.5f, target.z);
				EngineLoop.Run(0.1f);
				Assert.False(guide.m_Arrow.activeSelf);
			}
		}

		[Theory]
		[InlineData(0.2f, -0.2f, 0f, HeliPadGuideType.GUIDE_DOWN)]
		[InlineData(0f, 2f, 0f, HeliPadGuideType.GUIDE_FRONT)]
		[InlineData(1f, -2f, 0f, HeliPadGuideType.GUIDE_BACK)]
		[InlineData(-2f, 1f, 0f, HeliPadGuideType.GUIDE_LEFT)]
		[InlineData(2f, 2f, 0f, HeliPadGuideType.GUIDE_RIGHT)]
		[InlineData(0f, 2f, 90f, HeliPadGuideType.GUIDE_LEFT)]
		[InlineData(0f, -2f, 90f, HeliPadGuideType.GUIDE_RIGHT)]
		[InlineData(-2f, 0f, 90f, HeliPadGuideType.GUIDE_BACK)]
		[InlineData(2f, 0f, 90f, HeliPadGuideType.GUIDE_FRONT)]
		[InlineData(0f, 2f, 180f, HeliPadGuideType.GUIDE_BACK)]
		[InlineData(2f, 0f, 180f, HeliPadGuideType.GUIDE_LEFT)]
		[InlineData(0f, 2f, 270f, HeliPadGuideType.GUIDE_RIGHT)]
		[InlineData(-2f, 0f, 270f, HeliPadGuideType.GUIDE_FRONT)]
		[InlineData(0f, 2f, 20f, HeliPadGuideType.GUIDE_FRONT)]
		[InlineData(0f, 2f, 330f, HeliPadGuideType.GUIDE_FRONT)]
		public void ArrowFollowsTheLargerOffsetTurnedByCameraHeading(float dx, float dz, float yaw, HeliPadGuideType expected)
		{
			using (new GameHost())
			{
				Start(true);
				var guide = heliPad.GetComponent<HeliPadGuide>();
				// The target sits dx, dz away and 0.5 up, with the camera's heading set to yaw.
				// Per the data, the larger offset picks the arrow after turning by the heading: at
				// 0 degrees dz = 2 is front, at 90 degrees it is left. Small offsets (0.2, -0.2)
				// give down, and headings of 20 and 330 still read front.
				guide.SetHeliPadPosition(drone.position + new Vector3(dx, 0.5f, dz));
				GameObject.Find("MainCamera").transform.eulerAngles = new Vector3(30f, yaw, 0f);
				GameHost.Call(guide, "DecideArrow");
				Assert.Equal(expected, GameHost.Get<HeliPadGuideType>(guide, "mGuideType"));
			}
		}

		/// <summary>A finger at the left (or right) stick's place on a 1920 by 1080 screen, moved by an offset.</summary>
		static Touch Finger(float dx, float dy, TouchPhase phase, float x = 260f)
		{
			// The default x of 260 is the left stick. Callers pass 1660 for the right stick, both
			// at y 240.
			return new Touch { fingerId = 1, position = new Vector2(x + dx, 240f + dy), phase = phase };
		}

		[Theory]
		[InlineData(0f, -100f)]
		[InlineData(100f, 0f)]
		public void RightStickTiltsTheDroneNoFurtherThanTheMaximumEitherWay(float dx, float dy)
		{
			using (new GameHost())
			{
				Start(true);
				// A steeper tilt than the scene's, so that the full stick asks for more than the 20 degree maximum.
				Player.Scenes.Set(flight, "m_Tilt", 10f);
				TakeOff();
				Input.Touches.Add(Finger(0f, 0f, TouchPhase.Began, 1660f));
				pad.OnRightLeverDrag();
				EngineLoop.Frame();
				Input.Touches[0] = Finger(dx, dy, TouchPhase.Moved, 1660f);
				EngineLoop.Run(1f);
				Vector3 tilt = drone.eulerAngles;
				// Tilts to the negative side wrap near 360, so 360 minus the angle is the tilt
				// size. An upward stick tilts about x and a sideways one about z, and either way
				// it must be between 15 and 20 degrees.
				Assert.InRange(360f - (dx == 0f ? tilt.x : tilt.z), 15f, 20.01f);
			}
		}

		[Fact]
		public void TouchStickTurnsTheDroneAndLetsGo()
		{
			using (new GameHost())
			{
				Start(true);
				TakeOff();
				float yaw = drone.eulerAngles.y;
				Input.Touches.Add(Finger(0f, 0f, TouchPhase.Began));
				pad.OnLeftLeverDrag();
				EngineLoop.Frame();
				Input.Touches[0] = Finger(80f, 0f, TouchPhase.Moved);
				EngineLoop.Run(0.5f);
				// An 80 px sideways drag, inside the range, is read unchanged and turns the drone
				// 10 to 90 degrees in 0.5 s.
				Assert.Equal(80f, pad.LeftLever.LeverX);
				Assert.InRange((drone.eulerAngles.y - yaw + 360f) % 360f, 10f, 90f);

				Input.Touches[0] = Finger(80f, 0f, TouchPhase.Ended);
				EngineLoop.Frame();
				// After Ended and one frame with no touches, the lever returns to 0 and stops
				// dragging.
				Input.Touches.Clear();
				EngineLoop.Frame();
				Assert.Equal(0f, pad.LeftLever.LeverX);
				Assert.False(pad.LeftLever.IsDrag());
			}
		}

		[Theory]
		[InlineData(50f, 0f, 50f, 0f)]
		[InlineData(30f, -40f, 30f, -40f)]
		[InlineData(150f, 0f, 100f, 0f)]
		[InlineData(0f, -150f, 0f, -100f)]
		[InlineData(150f, 150f, 100f, 100f)]
		[InlineData(300f, 100f, 100f, 100f)]
		public void StickReadsTheOffsetClampedToItsRange(float dx, float dy, float leverX, float leverY)
		{
			using (new GameHost())
			{
				Start(true);
				Input.Touches.Add(Finger(0f, 0f, TouchPhase.Began));
				pad.OnLeftLeverDrag();
				EngineLoop.Frame();
				Input.Touches[0] = Finger(dx, dy, TouchPhase.Moved);
				EngineLoop.Frame();
				// Each axis clamps on its own to ±100, so (150, 150) reads (100, 100) and (300,
				// 100) reads (100, 100).
				Assert.Equal(leverX, pad.LeftLever.LeverX);
				Assert.Equal(leverY, pad.LeftLever.LeverY);
				// The knob itself stays on the stick's circle, in the finger's direction.
				float reach = Mathf.Min(Mathf.Sqrt(dx * dx + dy * dy), 100f);
				Vector3 knob = pad.LeftLever.transform.Find("Lever").localPosition;
				Assert.InRange(knob.magnitude, reach - 0.01f, reach + 0.01f);
				Assert.Equal(Mathf.Atan2(dy, dx), Mathf.Atan2(knob.y, knob.x), 3);
			}
		}
	}
}
