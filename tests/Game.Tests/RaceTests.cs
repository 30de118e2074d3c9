/*
 * Drives the race scene end to end under a simulated engine loop, each test inside its own
 * GameHost. Each test starts from LoadRace, which seeds Unity's random generator, sets the shared
 * GlobalInstance choices the menu would set, moves from MainMenu to WhiteCity and waits until the
 * scene is linked. StartRace then adds the key press and the countdown. Private fields of the
 * race, its manager and its cameras are read by name through GameHost.Get, so the helpers break if
 * those field names change. Triggers and collisions are raised with SendMessage rather than real
 * contact, and touch input is staged through Input.Touches.
 */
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
		/// <summary>Moves to the race scene as the menu's ButtonPlay does, on a seeded course; the scene is linked.</summary>
		private static Race LoadRace(DroneType drone, int seed)
		{
			// Seeding first makes the random draws of the scene repeatable for a given seed.
			Random.InitState(seed);
			// Assigned before MoveScene so that the scene load goes through it.
			EngineLoop.SceneLoader = Player.Scenes.Create;
			GlobalInstance.Instance.RetryGame = false;
			GlobalInstance.Instance.SelectDrone = drone;
			// Only LorvovanDrive plays in drive mode; the flight drones Lorvovan and Lightrone get
			// Game_Flight.
			GlobalInstance.Instance.CurrentGameMode = drone == DroneType.LorvovanDrive ? GameMode.Game_Drive : GameMode.Game_Flight;
			LoadSceneManager.MoveScene("MainMenu", "WhiteCity", false);
			return Linked();
		}

		private static Race Linked()
		{
			// A race counts as linked once a Race exists and its private isInitScene flag is
			// false. The wait fails the test after 10 simulated seconds, and FindObjectOfType is
			// called again afterwards so the instance found at the end is returned.
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<Race>() != null && !GameHost.Get<bool>(Object.FindObjectOfType<Race>(), "isInitScene"), 10f));
			return Object.FindObjectOfType<Race>();
		}

		private static Race PlayAgain(Race race)
		{
			race.ButtonPlayAgain();
			// One frame lets the reload begin before Linked searches; otherwise the old Race,
			// already past its init, could satisfy Linked at once.
			EngineLoop.Frame();
			return Linked();
		}

		/// <summary>Past the flyover (a key) and the countdown: the clock runs.</summary>
		internal static Race StartRace(DroneType drone, int seed = 1)
		{
			Race race = LoadRace(drone, seed);
			// Space is held for exactly one frame and then released, so it is not still down in
			// later frames.
			Input.SetKey(KeyCode.Space, true);
			EngineLoop.Frame();
			Input.SetKey(KeyCode.Space, false);
			// IsPlay turns true only after the countdown; 15 simulated seconds are allowed for it.
			Assert.True(EngineLoop.RunUntil(() => Manager(race).IsPlay, 15f));
			return race;
		}

		/// <summary>
		/// These accessors read private fields by name, so each one depends on the exact field
		/// name.
		/// </summary>
		private static WhiteCityManager Manager(Race race) { return GameHost.Get<WhiteCityManager>(race, "m_GameManager"); }

		private static CheckPointManager Data(Race race) { return GameHost.Get<CheckPointManager>(race, "m_CheckPointManager"); }

		private static int Course(Race race) { return GameHost.Get<int>(race, "courseNumber"); }

		private static float Limit(Race race) { return GameHost.Get<float>(Manager(race), "checkLimitTime"); }

		private static RaceCheckPoint[] DriveCheckPoints(Race race) { return GameHost.Get<RaceCheckPoint[]>(race, "mDriveCheckPoint"); }

		/// <summary>
		/// The sprite array is indexed by the digit itself, so White(5) is compared with the image
		/// showing 5.
		/// </summary>
		private static Sprite White(int digit) { return GameHost.Get<Sprite[]>(Object.FindObjectOfType<WhiteCityManager>(), "m_WhiteNumber")[digit]; }

		/// <summary>What the physics engine does when the car (or the drone) enters a trigger.</summary>
		private static void Touch(Component trigger, string body = "Car") { trigger.SendMessage("OnTriggerEnter", GameObject.Find(body).GetComponent<BoxCollider>()); }

		[Fact]
		public void RaceRunsFromStartToFinishAndItsRecordIsShownAsTheBestNextTime()
		{
			using (var host = new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				int course = Course(race);
				// Checkpoint info and arrow data are indexed first by course number, then by
				// checkpoint.
				List<CheckPointInfo> info = Data(race).driveCheckPointInfo[course];
				List<SignArrowInfo> arrows = Data(race).driveSignArrowData[course];
				Transform arrow = GameObject.Find("SignArrows").transform.GetChild(5).GetChild(5);
				// Index 0 gives the starting limit and indexes 1 to 10 are the checkpoints touched
				// in the loop below.
				Assert.Equal(12, info.Count);
				// The clock is already counting down, so the limit is slightly under the first
				// time limit, by no more than 0.1 s.
				Assert.InRange(Limit(race), info[0].timeLimit - 0.1f, info[0].timeLimit);

				for (int n = 1; n <= 10; n++)
				{
					// Half a second per checkpoint: ten of them plus the half second before the
					// finish make the 5.5 s race checked after the loop.
					EngineLoop.Run(0.5f);
					RaceCheckPoint[] active = DriveCheckPoints(race).Where(c => c.gameObject.activeSelf).ToArray();
					// Exactly one drive checkpoint is active at a time, and it is number n.
					Assert.Equal(n, Assert.Single(active).CheckPointNum);
					Assert.Equal(info[n].position, active[0].transform.localPosition);
					Assert.True(Quaternion.Euler(0f, arrows[n - 1].eulerAngleY[35], 0f) == arrow.localRotation);
					float before = Limit(race);
					Touch(active[0]);
					// Passing a checkpoint adds its own limit to the time left: for example, 3.2 s
					// left plus a limit of 10 gives 13.2, compared to three decimals.
					Assert.Equal(before + info[n].timeLimit, Limit(race), 3);
					// GameObject.Find sees only active objects, so FinishPoint must appear exactly
					// when the tenth checkpoint is passed.
					Assert.Equal(n == 10, GameObject.Find("FinishPoint") != null);
				}

				EngineLoop.Run(0.5f);
				WhiteCityManager manager = Manager(race);
				Touch(GameObject.Find("FinishPoint").GetComponent<RaceCheckPoint>());
				// Touching the finish ends play in the same frame.
				Assert.False(GlobalInstance.Instance.PlayGame);
				Assert.True(GameHost.Get<GameObject>(race, "m_ResultPopup").activeSelf);
				Assert.True(GameHost.Get<GameObject>(race, "m_TextNewRecord").activeSelf);
				// 5.5 s of race: 0:05.5xx
				Assert.Equal(0, manager.TotalRaceTimeMin);
				Assert.Equal(5, manager.TotalRaceTimeSec);
				Dictionary<string, int> saved = SaveData.Instance.LoadWhiteCityRecordTime(DroneType.LorvovanDrive);
				// Saved keys carry the course number as a suffix, e.g. min3, sec3 and milli3 for
				// course 3.
				Assert.Equal(new[] { 0, 5, manager.TotalRaceTimeMilliSec }, new[] { saved["min" + course], saved["sec" + course], saved["milli" + course] });

				// The replay keeps the course, so the best time shown is the record just saved.
				race = PlayAgain(race);
				Assert.Equal(course, Course(race));
				Assert.Same(White(5), GameHost.Get<Image>(Manager(race), "m_BestSecOne").sprite);
				// Integer division by 100 takes the hundreds digit of the milliseconds, e.g. 537
				// gives 5.
				Assert.Same(White(saved["milli" + course] / 100), GameHost.Get<Image>(Manager(race), "m_BestMilliHundred").sprite);
			}
		}

		[Fact]
		public void TimeoutStopsTheClockAFastCheckpointPassResumesItAndAStoppedCarEndsInGameOver()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				WhiteCityManager manager = Manager(race);
				Rigidbody car = GameObject.Find("Car").GetComponent<Rigidbody>();
				AudioSource effect = GameHost.Get<AudioSource>(race, "m_EffectAudio");
				// A steady 20 m/s forward keeps the car moving while the limit runs out.
				car.velocity = new Vector3(0f, 0f, 20f);
				// Frames of 0.1 s keep the long simulated waits short.
				EngineLoop.FrameTime = 0.1f;

				Assert.True(EngineLoop.RunUntil(() => Limit(race) < 9f, 100f));
				// The effect clip switches to Effect6 once less than 9 s remain.
				Assert.Equal("Effect6", effect.clip.name);
				Assert.True(EngineLoop.RunUntil(() => !manager.IsPlay, 10f));
				// Play stops with the limit held at exactly 0.
				Assert.Equal(0f, Limit(race));
				int total = manager.TotalRaceTimeSec;
				EngineLoop.Run(2f);
				// While play is stopped the total race time does not advance.
				Assert.Equal(total, manager.TotalRaceTimeSec);
				// A moving car gets no game-over screen even though play has stopped.
				Assert.False(GameHost.Get<GameObject>(race, "m_GameOverUI").activeSelf);

				// Passing the active checkpoint after the timeout resumes play, and the limit goes
				// from 0 to that checkpoint's 10.
				Touch(DriveCheckPoints(race).Single(c => c.gameObject.activeSelf));
				Assert.True(manager.IsPlay);
				Assert.Equal(10f, Limit(race));
				// The paused two seconds count into the total when the race resumes.
				EngineLoop.Run(0.5f);
				Assert.Equal(total + 2, manager.TotalRaceTimeSec);

				car.velocity = Vector3.zero;
				// With the car stopped, play ends again within 11 s.
				Assert.True(EngineLoop.RunUntil(() => !manager.IsPlay, 11f));
				Assert.False(GameHost.Get<GameObject>(race, "m_GameOverUI").activeSelf);
				// The game-over screen follows within a further 1.5 s rather than at once.
				Assert.True(EngineLoop.RunUntil(() => GameHost.Get<GameObject>(race, "m_GameOverUI").activeSelf, 1.5f));
				Assert.False(GlobalInstance.Instance.PlayGame);
				Assert.Equal("Effect2", effect.clip.name);
				// All game-over buttons show within another 3 s.
				Assert.True(EngineLoop.RunUntil(() => GameHost.Get<GameObject[]>(race, "m_ButtonGameover").All(b => b.activeSelf), 3f));
			}
		}

		[Theory]
		[InlineData(1)]
		[InlineData(7)]
		public void PlayAgainRunsTheSameCourseWithoutTheFlyover(int seed)
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive, seed);
				int course = Course(race);
				// The drawn course is non-zero and is also stored in
				// GlobalInstance.LastCourseNumber.
				Assert.NotEqual(0, course);
				Assert.Equal(course, GlobalInstance.Instance.LastCourseNumber);

				race = PlayAgain(race);
				Assert.Equal(course, Course(race));
				// No key press is sent this time, yet play still has to start.
				Assert.True(EngineLoop.RunUntil(() => Manager(race).IsPlay, 10f));
				// Compared at zero decimals because the clock is already running.
				Assert.Equal(Data(race).driveCheckPointInfo[course][0].timeLimit, Limit(race), 0);
				// The first active checkpoint sits at checkpoint 1's position.
				Assert.Equal(Data(race).driveCheckPointInfo[course][1].position, DriveCheckPoints(race).Single(c => c.gameObject.activeSelf).transform.localPosition);
				// Without the flyover only the first two candies show; the next shows once its checkpoint is passed.
				CandyItem[] candies = GameHost.Get<CandyItem[]>(race, "mCandy");
				// Whether a candy is shown is read as the number of box colliders under it: 1
				// shown, 0 not.
				Assert.Equal(new[] { 1, 1, 0 }, candies.Take(3).Select(c => c.GetComponentsInChildren<BoxCollider>().Length));
				Touch(DriveCheckPoints(race).Single(c => c.gameObject.activeSelf));
				Assert.Single(candies[2].GetComponentsInChildren<BoxCollider>());
			}
		}

		/// <summary>Brings the body to the pickup, as the trigger contact would find it, and touches it.</summary>
		private static void PickUp(Component pickup, string body)
		{
			// The body is placed 4 units along z from the pickup before the trigger message is
			// sent.
			GameObject.Find(body).transform.position = pickup.transform.position + new Vector3(0f, 0f, 4f);
			Touch(pickup, body);
		}

		[Fact]
		public void CandiesCountAsTheyArePickedUp()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				CandyItem[] candies = GameHost.Get<CandyItem[]>(race, "mCandy");
				for (int i = 0; i < 2; i++)
				{
					BoxCollider look = candies[i].GetComponentsInChildren<BoxCollider>().Single();
					PickUp(look, "Car");
					// The count rises after a delay, so it is polled for up to 3 s; after pickup i
					// it must be i + 1.
					Assert.True(EngineLoop.RunUntil(() => GlobalInstance.Instance.GetCandyCount == i + 1, 3f));
					Assert.False(candies[i].gameObject.activeSelf);
				}
				// Two candies give the digit 2 in the ones place.
				Assert.Same(White(2), GameHost.Get<Image>(race, "m_CandyOne").sprite);
			}
		}

		[Fact]
		public void StarsFillTheFlightNitroWhichRunsAndDrainsOnTheNitroButton()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.Lorvovan);
				WhiteCityFlightControl drone = GameObject.Find("LorvovanFlight").GetComponent<WhiteCityFlightControl>();
				StarObject[] groups = GameHost.Get<StarObject[]>(race, "mStarItems");
				// Group 1 starts with every collider enabled, while group 2 stays off until
				// checkpoint 1 is passed.
				Assert.True(groups[1].items.All(s => s.GetComponentInChildren<BoxCollider>().enabled));
				Assert.False(groups[2].items[0].GetComponent<BoxCollider>().enabled);
				for (int i = 0; i < 2; i++)
				{
					PickUp(groups[0].items[i], "LorvovanFlight");
					// Each star adds 0.05 to the gauge, so 0.05 after one and 0.10 after two; the
					// 1e-4 absorbs float rounding.
					Assert.True(EngineLoop.RunUntil(() => drone.NitroGauge >= 0.05f * (i + 1) - 1e-4f, 3f));
					// The star shrinks to nothing as it reaches the drone.
					Assert.Equal(Vector3.zero, groups[0].items[i].transform.localScale);
				}
				Assert.True(GameObject.Find("StarSound").GetComponent<AudioSource>().isPlaying);
				// Passing checkpoint 1 shows star group 2.
				Touch(GameHost.Get<RaceCheckPoint[]>(race, "mFlightCheckPoint").Single(c => c.gameObject.activeSelf), "LorvovanFlight");
				Assert.True(groups[2].items[0].GetComponent<BoxCollider>().enabled);

				// With 0.10 in the gauge, 0.25 s of nitro leaves about 0.05, a drain of about 0.2
				// per second.
				race.ButtonNitro();
				Assert.True(drone.OnNitro);
				EngineLoop.Run(0.25f);
				Assert.InRange(drone.NitroGauge, 0.04f, 0.06f);
				// The gauge runs out within the second, nitro switches off, and the gauge is left
				// at exactly 0.
				Assert.True(EngineLoop.RunUntil(() => !drone.OnNitro, 1f));
				Assert.Equal(0f, drone.NitroGauge);
			}
		}

		[Fact]
		public void DriftingAtSpeedChargesTheCarNitroWhichDrainsWhileOn()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				WhiteCityCarControl car = GameObject.Find("Car").GetComponent<WhiteCityCarControl>();
				WheelCollider[] wheels = GameObject.Find("Car").GetComponentsInChildren<WheelCollider>();
				car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 30f);
				// Every wheel reports a sideways slip of 0.3 at 30 m/s forward.
				foreach (WheelCollider wheel in wheels)
					wheel.SetGroundHit(new WheelHit { normal = Vector3.up, sidewaysSlip = 0.3f });

				EngineLoop.Run(0.1f);
				// No charge builds in the first 0.1 s.
				Assert.Equal(0f, car.NitroGauge);
				EngineLoop.Run(1f);
				// After a further second the gauge lies between 0.2 and 0.45.
				Assert.InRange(car.NitroGauge, 0.2f, 0.45f);
				Assert.True(wheels[0].GetComponent<UnityStandardAssets.Vehicles.Car.WheelEffects>().PlayingAudio);
				Assert.True(GameHost.Get<GameObject[]>(race, "m_ButtonNitroActive")[0].activeSelf);

				// Clearing the slip stops the charging, so the gauge read next stays fixed.
				foreach (WheelCollider wheel in wheels)
					wheel.SetGroundHit(new WheelHit { normal = Vector3.up });
				float charged = car.NitroGauge;
				race.ButtonNitroOn();
				Assert.True(car.OnNitro);
				Assert.True(GameObject.Find("NitroEffects").transform.Find("CarNitro").gameObject.activeSelf);
				EngineLoop.Run(0.5f);
				// Half a second on drains about 0.1, i.e. 0.2 per second.
				Assert.InRange(car.NitroGauge, charged - 0.11f, charged - 0.09f);
				race.ButtonNitroOff();
				Assert.False(car.OnNitro);
				race.ButtonNitroOn();
				// At 0.2 per second a charge c lasts c * 5 seconds, plus 0.5 s of slack: 0.3 would
				// empty in 1.5 s and be waited on for up to 2 s.
				Assert.True(EngineLoop.RunUntil(() => !car.OnNitro, charged * 5f + 0.5f));
				Assert.Equal(0f, car.NitroGauge);
				Assert.False(GameObject.Find("NitroEffects").transform.Find("CarNitro").gameObject.activeSelf);
			}
		}

		/// <summary>
		/// Gear is zero-based and shown as gear + 1, while the speed's ones digit is kmh % 10, e.g.
		/// 63 km/h shows 3.
		/// </summary>
		[Theory]
		[InlineData(17, 0, 0f, 0.7f)]
		[InlineData(63, 1, 0.30625f, 0.775f)]
		[InlineData(125, 2, 0.525f, 0.85f)]
		[InlineData(187, 3, 0.65625f, 0.925f)]
		public void TheCarShiftsGearsWithSpeedAndItsRevsStayInTheGearsBand(int kmh, int gear, float minRevs, float maxRevs)
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				WhiteCityCarControl car = GameObject.Find("Car").GetComponent<WhiteCityCarControl>();
				// Adding 0.5 km/h keeps the reading clear of the whole-number edge; dividing by
				// 3.6 gives m/s, e.g. 63.5 km/h is about 17.64 m/s.
				car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, (kmh + 0.5f) / 3.6f);
				EngineLoop.Run(1f);
				Assert.Equal(gear, car.GearCount);
				Assert.InRange(car.Revs, minRevs, maxRevs);
				Assert.Same(White(gear + 1), GameHost.Get<Image>(race, "m_GearCount").sprite);
				Assert.Same(White(kmh % 10), GameHost.Get<Image>(race, "m_SpeedOne").sprite);
			}
		}

		/// <summary>A finger put down on the stick's touch area and moved by the offset (pixels).</summary>
		private static void Drag(Joystick stick, System.Action startDrag, Vector2 offset)
		{
			// The finger starts at the screen's centre.
			var at = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.Touches.Add(new Touch { fingerId = 1, position = at, phase = TouchPhase.Began });
			// The touch is posted as Began and the drag handler is called before the frame; the
			// same finger id then moves by the offset.
			startDrag();
			EngineLoop.Frame();
			Input.Touches[0] = new Touch { fingerId = 1, position = at + offset, phase = TouchPhase.Moved };
			EngineLoop.Run(0.5f);
			// Lever values equal the pixel offset one to one.
			Assert.Equal(offset.x, stick.LeverX);
			Assert.Equal(offset.y, stick.LeverY);
		}

		private static void Release()
		{
			// Clearing all touches lifts every finger, and one frame lets the sticks see it.
			Input.Touches.Clear();
			EngineLoop.Frame();
		}

		[Fact]
		public void TheTouchSticksSteerAndDriveTheCarAndTheCamerasFollow()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				WhiteCityTouchPad pad = GameHost.Get<WhiteCityTouchPad>(race, "m_TouchPad");
				WheelCollider[] wheels = GameHost.Get<WheelCollider[]>(GameObject.Find("Car").GetComponent<WhiteCityCarControl>(), "m_WheelColliders");
				Transform carView = GameObject.Find("Car").transform.Find("CarView");
				Transform camera = GameObject.Find("Cameras").transform.Find("ThirdCamera");
				// The car is moved 50 units ahead so the camera starts far behind; by the end it
				// must have closed more than half that distance.
				carView.parent.position += new Vector3(0f, 0f, 50f);
				float distance = Vector3.Distance(camera.position, carView.position);

				// Pushing the left stick up 60 gives motor torque on every wheel without any
				// steering.
				Drag(pad.LeftLever, pad.OnLeftLeverDrag, new Vector2(0f, 60f));
				Assert.True(wheels.All(w => w.motorTorque > 0f));
				Assert.Equal(0f, wheels[0].steerAngle);
				Release();
				Drag(pad.RightLever, pad.OnRightLeverDrag, new Vector2(-40f, 0f));
				// Moving the right stick 40 pixels to the left steers the first wheel to -25
				// degrees.
				Assert.Equal(-25f, wheels[0].steerAngle, 3);
				Assert.True(Vector3.Distance(camera.position, carView.position) < distance / 2f);
			}
		}

		[Fact]
		public void TheTouchSticksTurnAndTiltTheDrone()
		{
			using (new GameHost())
			{
				Race race = StartRace(DroneType.Lightrone);
				WhiteCityTouchPad pad = GameHost.Get<WhiteCityTouchPad>(race, "m_TouchPad");
				Transform drone = GameObject.Find("Lightrone").transform;
				// Both sticks start alike: background clear, knob as drawn.
				Assert.Equal(pad.LeftLever.LeverBG.color, pad.RightLever.LeverBG.color);
				Assert.Equal(pad.LeftLever.LeverFG.color, pad.RightLever.LeverFG.color);
				Assert.Equal(0f, drone.eulerAngles.y);
				Drag(pad.LeftLever, pad.OnLeftLeverDrag, new Vector2(50f, 0f));
				// Pushing the left stick to the right turns the drone's yaw to between 1 and 180
				// degrees.
				Assert.InRange(drone.eulerAngles.y, 1f, 180f);
				Release();
				Drag(pad.RightLever, pad.OnRightLeverDrag, new Vector2(0f, 80f));
				// Pushing the right stick up pitches the drone to between 1 and 45 degrees.
				Assert.InRange(drone.eulerAngles.x, 1f, 45f);
				Release();

				// Without input the drone brakes; throttle alone takes the brake off, frame after frame.
				Rigidbody body = drone.GetComponent<Rigidbody>();
				EngineLoop.Run(0.1f);
				// Idle drag is 1; with throttle it must be 0.3 on each of six frames in a row.
				Assert.Equal(1f, body.drag);
				Drag(pad.LeftLever, pad.OnLeftLeverDrag, new Vector2(0f, 60f));
				for (int i = 0; i < 6; i++)
				{
					EngineLoop.Frame();
					Assert.Equal(0.3f, body.drag);
				}
				Release();

				Drag(pad.RightLever, pad.OnRightLeverDrag, new Vector2(0f, 60f));
				float pitch = drone.eulerAngles.x;
				drone.SendMessage("OnCollisionEnter", new Collision());
				// Waits up to 0.1 s for the drag to leave 3 after the collision message.
				Assert.True(EngineLoop.RunUntil(() => body.drag != 3f, 0.1f));
				// The push-away pitch speed turns the nose toward the full tilt (30) in that step.
				Assert.InRange(drone.eulerAngles.x - pitch, 1.5f, 5f);
			}
		}

		[Theory]
		[InlineData(DroneType.Lorvovan, "LorvovanFlight", "Lightrone")]
		[InlineData(DroneType.Lightrone, "Lightrone", "LorvovanFlight")]
		public void TheCamerasAndTheRaceBindTheChosenDrone(DroneType drone, string chosen, string other)
		{
			using (new GameHost())
			{
				Race race = LoadRace(drone, 1);
				WhiteCityFlightControl control = GameObject.Find(chosen).GetComponent<WhiteCityFlightControl>();
				// Only the chosen drone exists in the scene.
				Assert.Null(GameObject.Find(other));
				Assert.Same(control, GameHost.Get<WhiteCityFlightControl>(race, "mFlightControl"));
				// Every CloseUpCamera is bound to the chosen drone's control and to its ThirdView
				// child.
				foreach (CloseUpCamera camera in GameObject.Find("Cameras").GetComponentsInChildren<CloseUpCamera>())
				{
					Assert.Same(control, GameHost.Get<WhiteCityFlightControl>(camera, "mFlightControl"));
					Assert.Same(control.transform.Find("ThirdView"), GameHost.Get<Transform>(camera, "mFlightThirdView"));
				}
			}
		}

		[Fact]
		public void PauseContinueCameraSwitchAndMenuSaveTheCamera()
		{
			using (var host = new GameHost())
			{
				Race race = StartRace(DroneType.LorvovanDrive);
				// The third camera is chosen before the frame so that the scene can apply it.
				GlobalInstance.Instance.CurrentCamera = CameraType.Camera_Third;
				EngineLoop.Frame();
				race.ButtonSubMenu();
				// The sub menu freezes time, so over a second of frames the limit does not change.
				Assert.Equal(0f, Time.timeScale);
				Assert.True(GameHost.Get<GameObject>(race, "m_MenuUI").activeSelf);
				// Unity's bool conversion of a found object: the lever area is hidden while the
				// menu is open.
				Assert.False(GameObject.Find("LeftLeverArea"));
				float limit = Limit(race);
				EngineLoop.Run(1f);
				Assert.Equal(limit, Limit(race));
				race.ButtonContinue();
				Assert.Equal(1f, Time.timeScale);
				Assert.True(GameObject.Find("LeftLeverArea"));

				Camera first = GameObject.Find("FirstCamera").GetComponent<Camera>();
				Camera third = GameObject.Find("ThirdCamera").GetComponent<Camera>();
				Assert.True(third.enabled && !first.enabled);
				race.ButtonCamera();
				// The switch to the first camera shows after a frame.
				EngineLoop.Frame();
				Assert.True(first.enabled && !third.enabled);
				race.ButtonMenu();
				// The menu button writes playdata.sav with the camera name as readable text, then
				// returns to MainMenu.
				Assert.Contains("Camera_First", System.IO.File.ReadAllText(System.IO.Path.Combine(host.PersistentDataPath, "playdata.sav")));
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Last() == "MainMenu", 5f));
			}
		}
	}
}
