// The WhiteCity scene's objects, as its scene file and the whitecity bundle would hold them: the
// race canvas with its WhiteCity root script, the WhiteCityManager and CheckPointManager (given the
// course data under src/WhiteCity/Data), the serial controller's SerialConnector, the cameras, the
// car, the two flight drones, the checkpoints, sign arrows, candies, stars and guide lines the course
// data places. Each root is filled while inactive and then woken, as a scene's objects wake only once
// all their fields are set.
using System;
using System.IO;
using System.Linq;
using Cam;
using Common;
using Control;
using Controller;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Car;
using WhiteCity;

namespace Player
{
	public static class WhiteCityScene
	{
		/// <summary>The guide lines each course's guide-line pack indexes.</summary>
		static readonly int[] GuideLines = { 21, 23, 30 };

		public static global::WhiteCity.WhiteCity Create()
		{
			new GameObject("Test Scene").AddComponent<TestScene>();
			new GameObject("SerialConnector").AddComponent<SerialCommunication.SerialConnector>();

			GameObject cameras = Root("Cameras");
			GameObject ready = Obj("ReadyCamera", cameras.transform);
			ready.AddComponent<Camera>().enabled = false;
			ready.AddComponent<Animator>();
			ready.AddComponent<BloomOptimized>();
			FollowCamera("FirstCamera", cameras.transform, CameraView.FirstView);
			FollowCamera("ThirdCamera", cameras.transform, CameraView.ThirdView);
			GameObject uiCamera = Obj("UICamera", cameras.transform);
			Camera ui = uiCamera.AddComponent<Camera>();
			ui.orthographic = true;
			ui.orthographicSize = Screen.height / 2f;
			var ripple = uiCamera.AddComponent<Etc.RippleEffect>();
			Scenes.Set(ripple, "m_Camera", ui);
			Scenes.Set(ripple, "m_DriveControllerName", "Car");
			Scenes.Set(ripple, "m_LorvovanFlightControlName", "LorvovanFlight");
			Scenes.Set(ripple, "m_LightroneControlName", "Lightrone");

			GameObject nitro = Root("NitroEffects");
			foreach (string name in new[] { "CarNitro", "FlightNitro", "FlightNitroLine" })
				Obj(name, nitro.transform, false);
			Obj("NitroScreen", nitro.transform).AddComponent<ParticleSystem>();
			GameObject sounds = Root("Sounds");
			Obj("StarSound", sounds.transform).AddComponent<AudioSource>();
			GameObject colliders = Root("Colliders");
			foreach (string name in new[] { "DriveCollider", "FlightCollider0", "FlightCollider1" })
				Obj(name, colliders.transform).AddComponent<BoxCollider>();

			GameObject car = Car();
			GameObject[] drones = { Drone("LorvovanFlight"), Drone("Lightrone") };

			GameObject driveCheckPoints = Root("DriveCheckPoints");
			GameObject flightCheckPoints = Root("FlightCheckPoints");
			for (int i = 1; i <= 10; i++)
			{
				CheckPoint("CheckPoint" + i, driveCheckPoints.transform);
				CheckPoint("CheckPoint" + i, flightCheckPoints.transform);
			}
			GameObject start = CheckPoint("StartPoint", null).gameObject;
			GameObject finish = CheckPoint("FinishPoint", null).gameObject;

			GameObject arrows = Root("SignArrows");
			for (int i = 0; i < 6; i++)
			{
				Transform group = Obj("Group" + i, arrows.transform).transform;
				for (int j = 0; j < 6; j++)
				{
					GameObject arrow = Obj("Arrow" + j, group);
					Scenes.Set(arrow.AddComponent<SignArrow>(), "m_ArrowRenderer", Many(3, k => (Renderer)Obj("Light" + k, arrow.transform).AddComponent<MeshRenderer>()));
				}
			}

			GameObject candies = Root("Candies");
			for (int i = 0; i < 11; i++)
				Candy("Candy" + i, candies.transform);
			GameObject stars = Root("Stars");
			for (int i = 0; i < 11; i++)
			{
				Transform group = Obj("Group" + i, stars.transform).transform;
				for (int j = 0; j < 3; j++)
					Star("Star" + j, group);
			}
			GameObject guideLines = Root("GuideLines");
			for (int i = 0; i < GuideLines.Length; i++)
			{
				Transform course = Obj("Course" + i, guideLines.transform, false).transform;
				for (int j = 0; j < GuideLines[i]; j++)
					Obj("Line" + j, course, false);
			}

			global::WhiteCity.WhiteCity race = Canvas();
			foreach (GameObject root in new[] { cameras, nitro, sounds, colliders, car }.Concat(drones)
				.Concat(new[] { driveCheckPoints, flightCheckPoints, start, finish, arrows, candies, stars, guideLines, race.gameObject }))
				root.SetActive(true);
			return race;
		}

		static void FollowCamera(string name, Transform parent, CameraView view)
		{
			GameObject go = Obj(name, parent);
			CloseUpCamera follow = go.AddComponent<CloseUpCamera>();
			Scenes.Set(follow, "m_CameraBody", go.transform);
			Scenes.Set(follow, "m_Camera", go.AddComponent<Camera>());
			Scenes.Set(follow, "m_AudioListener", go.AddComponent<AudioListener>());
			Scenes.Set(follow, "m_CameraView", view);
			Scenes.Set(follow, "m_CarName", "Car");
			Scenes.Set(follow, "m_CarViewName", "CarView");
			Scenes.Set(follow, "m_LorvovanFlightName", "LorvovanFlight");
			Scenes.Set(follow, "m_LightroneName", "Lightrone");
			Scenes.Set(follow, "m_FlightFirstViewName", "FirstView");
			Scenes.Set(follow, "m_FlightThirdViewName", "ThirdView");
		}

		static GameObject Car()
		{
			GameObject car = Root("Car");
			car.transform.position = new Vector3(0f, 0f, 400f);
			WhiteCityCarControl control = car.AddComponent<WhiteCityCarControl>();
			Scenes.Set(control, "m_Body", car.transform);
			Scenes.Set(control, "m_Rigidbody", car.AddComponent<Rigidbody>());
			car.AddComponent<BoxCollider>();
			WheelCollider[] wheels = Many(4, i => Obj("WheelCollider" + i, car.transform).AddComponent<WheelCollider>());
			Scenes.Set(control, "m_WheelColliders", wheels);
			Scenes.Set(control, "m_Wheel", Many(4, i => Obj("Wheel" + i, car.transform).transform));
			Scenes.Set(control, "m_WheelEffects", Many(2, i => wheels[i].gameObject.AddComponent<WheelEffects>()));
			Scenes.Set(control, "m_DefaultWheelCollider", Obj("DefaultFriction", car.transform).AddComponent<WheelCollider>());
			Scenes.Set(control, "m_NormalWheelCollider", Obj("NormalFriction", car.transform).AddComponent<WheelCollider>());
			Scenes.Set(control, "m_TireSmoke", Many(2, i => Obj("TireSmoke" + i, car.transform).AddComponent<ParticleSystem>()));
			Scenes.Set(control, "m_WingSpark", Many(2, i => Obj("WingSpark" + i, car.transform).AddComponent<ParticleSystem>()));
			Scenes.Set(control, "m_DefaultPosition", car.transform.position);
			Scenes.Set(control, "m_SpeedType", Enum.ToObject(typeof(CarControl).GetNestedType("SpeedType", System.Reflection.BindingFlags.NonPublic), 1));
			Scenes.Set(control, "m_FullTorqueOverAllWheels", 2500f);
			Scenes.Set(control, "m_MaximumSteerAngle", 25f);
			Scenes.Set(control, "m_SlipLimit", 0.3f);
			Scenes.Set(control, "m_BrakeTorque", 20000f);
			Scenes.Set(control, "m_ReverseTorque", 500f);
			Scenes.Set(control, "m_SteerSensitivity", 1f);
			Scenes.Set(control, "m_SteerAngleAtMaxSpeed", 10f);
			Scenes.Set(control, "m_TractionControl", 0.2f);
			Scenes.Set(control, "m_SteerHelper", 0.644f);
			Scenes.Set(control, "m_RootNitroEffectName", "NitroEffects");
			Scenes.Set(control, "m_NitroEffectName", "CarNitro");
			Scenes.Set(control, "m_BoostClip", new AudioClip { name = "Boost" });
			Obj("CarView", car.transform).transform.localPosition = new Vector3(0f, 2f, -6f);
			CarAudio audio = car.AddComponent<CarAudio>();
			audio.lowAccelClip = new AudioClip { name = "LowAccel" };
			audio.highAccelClip = new AudioClip { name = "HighAccel" };
			return car;
		}

		static GameObject Drone(string name)
		{
			GameObject drone = Root(name);
			drone.transform.position = new Vector3(0f, 40f, 400f);
			WhiteCityFlightControl control = drone.AddComponent<WhiteCityFlightControl>();
			Scenes.Set(control, "m_Body", drone.transform);
			Scenes.Set(control, "m_BodyRigidbody", drone.AddComponent<Rigidbody>());
			drone.AddComponent<BoxCollider>();
			Scenes.Set(control, "m_Prop", Many(4, i => Obj("Prop" + i, drone.transform)));
			Scenes.Set(control, "m_PropBlur", Many(4, i => Obj("PropBlur" + i, drone.transform).transform));
			Scenes.Set(control, "m_WingLine", Many(2, i => Obj("WingLine" + i, drone.transform).AddComponent<TrailRenderer>()));
			Scenes.Set(control, "m_ThirdViewBody", Obj("ThirdViewBody", drone.transform).transform);
			Scenes.Set(control, "m_EngineClip", Many(2, i => new AudioClip { name = name + "Engine" + i }));
			Scenes.Set(control, "m_DefaultPosition", drone.transform.position);
			Scenes.Set(control, "m_MaxSpeed", 200f);
			Scenes.Set(control, "m_ThrottleSpeed", 1f);
			Scenes.Set(control, "m_YawSpeed", 1f);
			Scenes.Set(control, "m_RollSpeed", 1f);
			Scenes.Set(control, "m_PitchSpeed", 1f);
			Scenes.Set(control, "m_TiltMax", 30f);
			Scenes.Set(control, "m_Tilt", 10f);
			Scenes.Set(control, "m_SmoothRotateTime", 5f);
			Scenes.Set(control, "m_InputDeadzoneX", 0.2f);
			Scenes.Set(control, "m_InputDeadzoneY", 0.2f);
			Scenes.Set(control, "m_MinHeight", 5f);
			Scenes.Set(control, "m_MaxHeight", 200f);
			Scenes.Set(control, "m_DefaultDrag", 0.3f);
			Scenes.Set(control, "m_BrakeDrag", 1f);
			Scenes.Set(control, "m_CollisionDrag", 3f);
			Scenes.Set(control, "m_RootNitroEffectName", "NitroEffects");
			Scenes.Set(control, "m_NitroEffectName", new[] { "FlightNitro", "FlightNitroLine" });
			Scenes.Set(control, "m_NitroScreenParticleName", "NitroScreen");
			Obj("FirstView", drone.transform);
			Obj("ThirdView", drone.transform).transform.localPosition = new Vector3(0f, 3f, -10f);
			return drone;
		}

		static RaceCheckPoint CheckPoint(string name, Transform parent)
		{
			GameObject go = parent == null ? Root(name) : Obj(name, parent);
			go.AddComponent<BoxCollider>();
			RaceCheckPoint point = go.AddComponent<RaceCheckPoint>();
			Scenes.Set(point, "m_RootObjectName", "WhiteCity");
			Scenes.Set(point, "m_TimeManagerName", "GameManager");
			Scenes.Set(point, "m_Renderer", go.AddComponent<MeshRenderer>());
			Scenes.Set(point, "m_LimitOffset", new Vector2(0f, 1f));
			Scenes.Set(point, "m_MaxOffset", new Vector2(0f, 1f));
			return point;
		}

		/// <summary>A candy holds three looks; each look's collider reports a touch to the candy.</summary>
		static void Candy(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			CandyItem candy = go.AddComponent<CandyItem>();
			GameObject[] looks = Many(3, i => Obj("Look" + i, go.transform, false));
			foreach (GameObject look in looks)
			{
				var notify = look.AddComponent<Etc.ColliderObjectNotify>();
				notify.otherComponent = candy;
				notify.collisionEnterMethod = notify.collisionExitMethod = "";
				notify.triggerEnterMethod = "OnCollision";
			}
			Scenes.Set(candy, "m_Effect", Obj("Effect", go.transform, false));
			Scenes.Set(candy, "m_Candy", looks);
			Scenes.Set(candy, "m_Collider", looks.Select(l => l.AddComponent<BoxCollider>()).ToArray());
			Scenes.Set(candy, "m_Renderer", looks.Select(l => (Renderer)l.AddComponent<MeshRenderer>()).ToArray());
		}

		static void Star(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			StarItem star = go.AddComponent<StarItem>();
			Scenes.Set(star, "m_Star", Obj("Star", go.transform).transform);
			Scenes.Set(star, "m_Effect", Obj("Effect", go.transform, false).transform);
			Scenes.Set(star, "m_Collider", go.AddComponent<BoxCollider>());
			Scenes.Set(star, "m_RootEffectSoundName", "Sounds");
			Scenes.Set(star, "m_EffectSoundName", "StarSound");
			Scenes.Set(star, "m_EffectClip", new AudioClip { name = "Star" });
		}

		/// <summary>The race canvas: the WhiteCity script, its managers, the HUD, menus and touch pad.</summary>
		static global::WhiteCity.WhiteCity Canvas()
		{
			GameObject root = Root("WhiteCity");
			Transform ui = root.AddComponent<RectTransform>();
			ui.position = new Vector3(0f, 0f, 100f);
			Canvas canvas = root.AddComponent<Canvas>();
			var race = root.AddComponent<global::WhiteCity.WhiteCity>();
			Sprite[] white = Many(10, i => new Sprite { name = "White" + i });

			GameObject managers = Obj("GameManager", ui);
			WhiteCityManager manager = managers.AddComponent<WhiteCityManager>();
			CheckPointManager data = managers.AddComponent<CheckPointManager>();
			foreach (string asset in new[] { "CheckPoint", "SignArrow", "Candy", "Star" })
				Scenes.Set(data, "m_" + asset + "TextAsset", new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "WhiteCity", "Data", asset + ".json"))) { name = asset });
			Scenes.Set(manager, "m_CarControlName", "Car");
			Scenes.Set(manager, "m_FlightControlName", "LorvovanFlight");
			Scenes.Set(manager, "m_GreenNumber", Many(10, i => new Sprite { name = "Green" + i }));
			Scenes.Set(manager, "m_WhiteNumber", white);
			foreach (string part in new[] { "LimitTime", "TotalTime", "BestTime" })
			{
				GameObject group = Obj(part + "UI", ui, false);
				Scenes.Set(manager, "m_" + part + "UI", group);
				string prefix = "m_" + part.Replace("Time", "");
				foreach (string digit in new[] { "MinOne", "SecTen", "SecOne", "MilliHundred", "MilliTen", "MilliOne" })
					Scenes.Set(manager, prefix + digit, Img(digit, group.transform));
			}
			foreach (string part in new[] { "SpeedUI", "CandyUI", "ButtonCamera", "ButtonSubMenu", "LoadingUI" })
				Scenes.Set(manager, "m_" + part, Obj(part, ui, part == "LoadingUI"));
			Transform effect = Obj("EffectTime", ui, false).transform;
			Scenes.Set(manager, "m_EffectTimeBody", effect);
			Scenes.Set(manager, "m_EffectPlus", Img("Plus", effect));
			Scenes.Set(manager, "m_EffectSecTen", Img("SecTen", effect));
			Scenes.Set(manager, "m_EffectSecOne", Img("SecOne", effect));

			Scenes.Set(race, "m_RootCameraName", "Cameras");
			Scenes.Set(race, "m_ReadyCameraName", "ReadyCamera");
			Scenes.Set(race, "m_FirstCameraName", "FirstCamera");
			Scenes.Set(race, "m_ThirdCameraName", "ThirdCamera");
			Scenes.Set(race, "m_UICameraName", "UICamera");
			Scenes.Set(race, "m_CarName", "Car");
			Scenes.Set(race, "m_LorvovanFlightName", "LorvovanFlight");
			Scenes.Set(race, "m_LightroneName", "Lightrone");
			Scenes.Set(race, "m_RootColliderName", "Colliders");
			Scenes.Set(race, "m_DriveColliderName", "DriveCollider");
			Scenes.Set(race, "m_FlightColliderName", new[] { "FlightCollider0", "FlightCollider1" });
			Scenes.Set(race, "m_RootDriveCheckPointName", "DriveCheckPoints");
			Scenes.Set(race, "m_RootFlightCheckPointName", "FlightCheckPoints");
			Scenes.Set(race, "m_StartPointName", "StartPoint");
			Scenes.Set(race, "m_FinishPointName", "FinishPoint");
			Scenes.Set(race, "m_RootSignArrowName", "SignArrows");
			Scenes.Set(race, "m_CandyName", "Candies");
			Scenes.Set(race, "m_RootStarName", "Stars");
			Scenes.Set(race, "m_RootGuideLineName", "GuideLines");

			Scenes.Set(race, "m_MenuUI", Obj("MenuUI", ui, false));
			Scenes.Set(race, "m_TouchPad", TouchPad(ui, canvas));
			GameObject fade = Obj("FadeScreen", ui);
			FadeScreen fadeScreen = fade.AddComponent<FadeScreen>();
			Scenes.Set(fadeScreen, "m_FadeImage", fade.AddComponent<Image>());
			Scenes.Set(fadeScreen, "m_FadeColor", Color.black);
			Scenes.Set(fadeScreen, "m_FadeTime", 1f);
			Scenes.Set(race, "m_FadeScreen", fadeScreen);
			Scenes.Set(race, "m_ButtonCamera", Obj("Camera", ui).AddComponent<Button>());
			Scenes.Set(race, "m_ButtonMenu", Obj("Menu", ui).AddComponent<Button>());

			Transform speed = Obj("Speed", ui).transform;
			Scenes.Set(race, "m_GearRoot", Obj("Gear", speed));
			Scenes.Set(race, "m_SpeedTextRoot", Obj("SpeedText", speed));
			foreach (string part in new[] { "SpeedHundred", "SpeedTen", "SpeedOne", "SpeedGauge", "GearCount" })
				Scenes.Set(race, "m_" + part, Img(part, speed));
			Scenes.Set(race, "m_GearBox", Obj("GearBox", speed));

			GameObject result = Obj("ResultPopup", ui, false);
			Scenes.Set(race, "m_ResultPopup", result);
			Scenes.Set(race, "m_StartCount", Img("StartCount", ui, false));
			foreach (string part in new[] { "CandyIcon", "CandyTen", "CandyOne" })
				Scenes.Set(race, "m_" + part, Img(part, ui));
			Scenes.Set(race, "m_NewFireWork", Many(2, i => Obj("FireWork" + i, result.transform, false)));
			Scenes.Set(race, "m_TextNewRecord", Obj("NewRecord", result.transform, false));
			foreach (string part in new[] { "TimeMinOne", "TimeSecTen", "TimeSecOne", "TimeMilliHundred", "TimeMilliTen", "TimeMilliOne", "CandyTen", "CandyOne" })
				Scenes.Set(race, "m_Result" + part, Img(part, result.transform));

			Transform nitro = Obj("Nitro", ui).transform;
			Scenes.Set(race, "m_NitroFullBG", Obj("FullBG", nitro, false));
			Scenes.Set(race, "m_NitroGauge", Many(4, i => Img("Gauge" + i, nitro, false)));
			Scenes.Set(race, "m_NitroLighting", Many(3, i => Obj("Lighting" + i, nitro, false)));
			Scenes.Set(race, "m_ButtonNitroNormal", Many(2, i => Obj("ButtonNormal" + i, nitro)));
			Scenes.Set(race, "m_ButtonNitroActive", Many(2, i => Obj("ButtonActive" + i, nitro, false)));
			Scenes.Set(race, "m_ButtonNitro", Many(2, i => Img("Button" + i, nitro)));

			GameObject gameOver = Obj("GameOver", ui, false);
			Scenes.Set(race, "m_GameOverUI", gameOver);
			Scenes.Set(race, "m_TextGameover", Many(8, i => Obj("Letter" + i, gameOver.transform, false).transform));
			Scenes.Set(race, "m_ButtonGameover", Many(2, i => Obj("Button" + i, gameOver.transform, false)));
			Scenes.Set(race, "m_WhiteNumber", white);
			Scenes.Set(race, "m_Canvas", canvas);
			Scenes.Set(race, "m_GameManager", manager);
			Scenes.Set(race, "m_CheckPointManager", data);
			Scenes.Set(race, "m_BGM", root.AddComponent<AudioSource>());
			Scenes.Set(race, "m_EffectAudio", root.AddComponent<AudioSource>());
			Scenes.Set(race, "m_BGMClip", new[] { new AudioClip { name = "WhiteCityBGM" } });
			Scenes.Set(race, "m_EffectClip", Many(7, i => new AudioClip { name = "Effect" + i }));
			return race;
		}

		/// <summary>The drive and flight stick pairs and their touch areas.</summary>
		static WhiteCityTouchPad TouchPad(Transform ui, Canvas canvas)
		{
			GameObject root = Obj("Controller", ui);
			WhiteCityTouchPad pad = root.AddComponent<WhiteCityTouchPad>();
			Scenes.Set(pad, "m_RootCameraName", "Cameras");
			Scenes.Set(pad, "m_UICameraName", "UICamera");
			Scenes.Set(pad, "m_Canvas", canvas);
			foreach (string mode in new[] { "Drive", "Flight" })
			{
				GameObject levers = Obj(mode + "Lever", root.transform);
				Scenes.Set(pad, "m_" + mode + "Lever", levers);
				foreach (string side in new[] { "Left", "Right" })
				{
					Joystick stick = Stick(side + "Lever", levers.transform, side == "Left" ? -700f : 700f);
					Scenes.Set(pad, "m_" + mode + side + "Lever", stick);
					Scenes.Set(pad, "m_" + mode + side + "LeverAnimator", stick.gameObject.AddComponent<Animator>());
				}
			}
			Scenes.Set(pad, "m_LeftLeverArea", Img("LeftLeverArea", root.transform).gameObject);
			Scenes.Set(pad, "m_RightLeverArea", Img("RightLeverArea", root.transform).gameObject);
			return pad;
		}
	}
}
