// The Tutorial scene's objects, as its scene file would hold them: the tutorial canvas with its
// TutorialMain root script and touch pad, the cameras, the two drones, the three landing pads
// (pad 0 right and ahead of the start, pad 1 left of it and further ahead, pad 2 behind and left)
// on a ground, and the tracking mark. Each root is filled while inactive and then woken, as a
// scene's objects wake only once all their fields are set.
using System;
using System.Linq;
using Common;
using Control;
using Controller;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes;

namespace Player
{
	public static class TutorialScene
	{
		/// <summary>Where the drones wait: on the ground, at the middle of the pads' keep-out box.</summary>
		public static readonly Vector3 DroneStart = new Vector3(0f, 0.01f, -0.5f);
		static readonly Vector3[] Pads = { new Vector3(1f, 0f, 1f), new Vector3(-1f, 0f, 2f), new Vector3(-2f, 0f, 0.5f) };
		static readonly string[] Arrows = { "Arrow_Up", "Arrow_Down", "Arrow_Front", "Arrow_Back", "Arrow_Left", "Arrow_Right" };

		public static TutorialMain Create()
		{
			new GameObject("Test Scene").AddComponent<TestScene>();
			new GameObject("Tutorial Manager").AddComponent<TutorialManager>();

			GameObject mainCamera = Root("MainCamera");
			mainCamera.AddComponent<Camera>().enabled = false;
			mainCamera.transform.position = new Vector3(0f, 1.6f, -1f);
			mainCamera.transform.eulerAngles = new Vector3(57.88969f, 0f, 0f);
			// An orthographic UI camera one unit a pixel, the canvas 100 in front of it.
			Camera uiCamera = Root("UICamera").AddComponent<Camera>();
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = Screen.height / 2f;

			GameObject ground = Root("Ground");
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);

			GameObject heliPadRoot = Root("HeliPad");
			HeliPad heliPad = heliPadRoot.AddComponent<HeliPad>();
			heliPadRoot.AddComponent<HeliPadGuide>();
			var pads = new Transform[3];
			var landing = new Transform[3];
			var stars = new HeliPadStar[3];
			for (int i = 0; i < 3; i++)
			{
				pads[i] = Obj("Pad " + (i + 1), heliPadRoot.transform).transform;
				pads[i].position = Pads[i];
				GameObject top = Obj("Pad " + (i + 1) + "-1", pads[i]);
				top.tag = "HeliPad";
				BoxCollider box = top.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, 0.05f, 0f);
				box.size = new Vector3(0.6f, 0.1f, 0.6f);
				Scenes.Set(top.AddComponent<HeliPoint>(), "m_MainComponentName", "Tutorial Canvas");
				landing[i] = Obj("Landing Point", pads[i]).transform;
				landing[i].localPosition = new Vector3(0f, 0.1f, 0f);
				GameObject star = Obj("Gold Star", pads[i]);
				star.transform.localPosition = new Vector3(0f, 0.5f, 0f);
				star.AddComponent<MeshRenderer>();
				stars[i] = star.AddComponent<HeliPadStar>();
			}
			Scenes.Set(heliPad, "m_HeliPad", pads);
			Scenes.Set(heliPad, "m_LandingPad", landing);
			Scenes.Set(heliPad, "m_HelipadStar", stars);
			Scenes.Set(heliPad, "sndSfx", heliPadRoot.AddComponent<AudioSource>());
			Scenes.Set(heliPad, "clipStar", new AudioClip { name = "Star" });

			GameObject[] drones = { Drone("Lorvovan"), Drone("Lightrone") };
			GameObject appear = Root("Appear Effect");
			GameObject trackingMark = Root("Tracking Mark");
			Obj("Line", trackingMark.transform).AddComponent<LineRenderer>();

			GameObject canvas = Root("Tutorial Canvas");
			Transform ui = canvas.AddComponent<RectTransform>();
			ui.position = new Vector3(0f, 0f, 100f);
			canvas.AddComponent<Canvas>();
			TutorialMain main = canvas.AddComponent<TutorialMain>();
			TutorialTouchPad pad = TouchPad(ui, canvas.GetComponent<Canvas>());

			var guide = Obj("Guide", ui).AddComponent<FlightGuide>();
			guide.m_Arrow = Obj("Arrow", guide.transform, false);
			guide.m_Arrow.AddComponent<Animation>();
			guide.arrowUP = Arrows[0];
			guide.arrowDown = Arrows[1];
			guide.arrowFront = Arrows[2];
			guide.arrowBack = Arrows[3];
			guide.arrowLeft = Arrows[4];
			guide.arrowRight = Arrows[5];
			Scenes.Set(main, "m_Guide", guide);

			Scenes.Set(main, "m_MainCameraName", "MainCamera");
			Scenes.Set(main, "m_UICameraName", "UICamera");
			Scenes.Set(main, "m_LorvovanName", "Lorvovan");
			Scenes.Set(main, "m_LightroneName", "Lightrone");
			Scenes.Set(main, "m_HeliPadName", "HeliPad");
			Scenes.Set(main, "m_AppearEffectName", "Appear Effect");
			Scenes.Set(main, "m_TrackingMarkName", "Tracking Mark");
			Scenes.Set(main, "m_Controller", pad);
			GameObject hand = Obj("HandButtonGuide", ui, false);
			Scenes.Set(main, "m_HandButtonGuide", hand);
			Scenes.Set(main, "m_HandButtonGuideUp", Obj("Up", hand.transform, false));
			Scenes.Set(main, "m_HandButtonGuideDown", Obj("Down", hand.transform, false));
			GameObject lever = Obj("HandLeverGuide", ui);
			lever.AddComponent<Animator>();
			Scenes.Set(main, "m_HandLeverGuide", lever);

			GameObject stepUI = Obj("StepUI", ui, false);
			Scenes.Set(main, "m_StepUI", stepUI);
			Scenes.Set(main, "m_StepDrone", Many(2, i => Obj("StepDrone" + i, stepUI.transform, false).transform));
			Scenes.Set(main, "m_StepPlate", Many(6, i => Img("StepPlate" + i, stepUI.transform, false)));
			Scenes.Set(main, "m_StepPlateSprite", Many(2, i => new Sprite { name = i == 0 ? "PlateDone" : "PlateNow" }));
			Scenes.Set(main, "m_StepArrow", Many(5, i => { GameObject a = Obj("StepArrow" + i, stepUI.transform, false); a.AddComponent<Animation>().enabled = false; return a; }));
			Transform rotateRoot = Obj("RotateDrone", ui).transform;
			Scenes.Set(main, "m_UiRootRotateDrone", rotateRoot);
			Scenes.Set(main, "m_RotateDrone", Many(2, i => Obj("RotateDrone" + i, rotateRoot, false).transform));
			GameObject landingCount = Obj("LandingCount", ui, false);
			landingCount.AddComponent<Animation>();
			landingCount.AddComponent<LandingCount>();
			Scenes.Set(main, "m_LandingCount", landingCount);
			Transform miniMap = Obj("MiniMap", ui).transform;
			Scenes.Set(main, "m_MiniDrone", Obj("MiniDrone", miniMap).transform);
			Scenes.Set(main, "m_MiniHeliPad", Obj("MiniHeliPad", miniMap).transform);
			GameObject complete = Obj("CompleteText", ui, false);
			complete.AddComponent<Animation>();
			Scenes.Set(main, "m_CompleteText", complete);

			GameObject score = Obj("Score", ui, false);
			GameObject limit = Obj("LimitTime", ui, false);
			Scenes.Set(main, "m_RootScore", score);
			Scenes.Set(main, "m_RootLimitTime", limit);
			Scenes.Set(main, "m_LimitSec", Many(2, i => Img("Sec" + i, limit.transform)));
			Scenes.Set(main, "m_LimitMilliSec", Many(3, i => Img("MilliSec" + i, limit.transform)));
			Scenes.Set(main, "m_LandingScore", Many(3, i => Img("Score" + i, score.transform)));
			Scenes.Set(main, "m_LandingBestScore", Many(3, i => Img("BestScore" + i, score.transform)));
			Scenes.Set(main, "m_GreenNumber", Many(10, i => new Sprite { name = "Green" + i }));
			Scenes.Set(main, "m_WhiteNumber", Many(10, i => new Sprite { name = "White" + i }));
			// One text a language, in GetLanguageIndex's order: Korean, Japanese, the others.
			Scenes.Set(main, "m_TextGameStart", Many(3, i => Obj("TextGameStart" + i, ui, false)));
			Scenes.Set(main, "m_TextTutorial", Many(3, i => Obj("TextTutorial" + i, ui, false)));
			Scenes.Set(main, "m_GameStart", Obj("GameStart", ui, false));
			Scenes.Set(main, "m_ButtonPlayMenu", Img("ButtonPlayMenu", ui));
			GameObject playMenu = Obj("PlayMenu", ui, false);
			Scenes.Set(main, "m_PlayMenu", playMenu);
			Scenes.Set(main, "m_ButtonTutorialSkip", Obj("ButtonTutorialSkip", playMenu.transform));
			Scenes.Set(main, "m_ButtonTutorial", Obj("ButtonTutorial", playMenu.transform));
			GameObject decrease = Obj("DecreaseScore", ui, false);
			Scenes.Set(main, "m_DecreaseScoreEffect", decrease.AddComponent<RectTransform>());
			Scenes.Set(main, "m_DecreaseScore", Many(2, i => Img("Minus" + i, decrease.transform)));
			GameObject fade = Obj("FadeScreen", ui);
			FadeScreen fadeScreen = fade.AddComponent<FadeScreen>();
			Scenes.Set(fadeScreen, "m_FadeImage", fade.AddComponent<Image>());
			Scenes.Set(fadeScreen, "m_FadeColor", Color.black);
			Scenes.Set(fadeScreen, "m_FadeTime", 1f);
			Scenes.Set(main, "m_FadeScreen", fadeScreen);

			Scenes.Set(main, "m_BGM", canvas.AddComponent<AudioSource>());
			Scenes.Set(main, "m_EffectAudio", canvas.AddComponent<AudioSource>());
			Scenes.Set(main, "clipBgm", new AudioClip { name = "TutorialBGM" });
			Scenes.Set(main, "m_EffectClip", Many(5, i => new AudioClip { name = "Effect" + i }));

			foreach (GameObject root in new[] { mainCamera, uiCamera.gameObject, ground, heliPadRoot }.Concat(drones).Concat(new[] { appear, trackingMark, canvas }))
				root.SetActive(true);
			return main;
		}

		static GameObject Drone(string name)
		{
			GameObject drone = Root(name);
			drone.transform.position = DroneStart;
			TutorialFlightControl control = drone.AddComponent<TutorialFlightControl>();
			Scenes.Set(control, "m_Body", drone.transform);
			Scenes.Set(control, "m_BodyRigidbody", drone.AddComponent<Rigidbody>());
			Scenes.Set(control, "m_Prop", Many(4, i => Obj("Prop" + i, drone.transform)));
			Scenes.Set(control, "m_PropBlur", Many(4, i => { GameObject blur = Obj("PropBlur" + i, drone.transform); blur.AddComponent<MeshRenderer>().enabled = false; return blur.transform; }));
			Scenes.Set(control, "m_EngineClip", new[] { new AudioClip { name = name + "Engine" } });
			Scenes.Set(control, "m_MaxSpeed", 20f);
			Scenes.Set(control, "m_ThrottleSpeed", 0.05f);
			Scenes.Set(control, "m_YawSpeed", 0.03f);
			Scenes.Set(control, "m_RollSpeed", 0.05f);
			Scenes.Set(control, "m_PitchSpeed", 0.05f);
			Scenes.Set(control, "m_TiltMax", 20f);
			Scenes.Set(control, "m_Tilt", 4f);
			Scenes.Set(control, "m_SmoothRotateTime", 5f);
			Scenes.Set(control, "m_InputDeadzoneX", 5f);
			Scenes.Set(control, "m_InputDeadzoneY", 5f);
			Scenes.Set(control, "m_MinHeight", 0f);
			Scenes.Set(control, "m_MaxHeight", 3f);
			return drone;
		}

		/// <summary>The flight sticks, their touch areas and the takeoff and landing buttons.</summary>
		static TutorialTouchPad TouchPad(Transform ui, Canvas canvas)
		{
			GameObject root = Obj("Controller", ui);
			TutorialTouchPad pad = root.AddComponent<TutorialTouchPad>();
			Scenes.Set(pad, "m_UICameraName", "UICamera");
			Scenes.Set(pad, "m_Canvas", canvas);
			GameObject flight = Obj("FlightLever", root.transform);
			Scenes.Set(pad, "m_FlightLever", flight);
			Scenes.Set(pad, "m_FlightLeftLever", Stick("LeftLever", flight.transform, -700f, canvas));
			Scenes.Set(pad, "m_FlightRightLever", Stick("RightLever", flight.transform, 700f, canvas));
			Scenes.Set(pad, "m_LeftLeverArea", Img("LeftLeverArea", root.transform).gameObject);
			Scenes.Set(pad, "m_RightLeverArea", Img("RightLeverArea", root.transform).gameObject);
			Scenes.Set(pad, "m_FlightLeftLeverAnimator", flight.transform.Find("LeftLever").gameObject.AddComponent<Animator>());
			Scenes.Set(pad, "m_FlightRightLeverAnimator", flight.transform.Find("RightLever").gameObject.AddComponent<Animator>());
			Scenes.Set(pad, "m_Ani", root.AddComponent<Animator>());
			Scenes.Set(pad, "m_ButtonStart", Img("ButtonStart", root.transform).gameObject);
			Scenes.Set(pad, "m_ButtonStop", Img("ButtonStop", root.transform, false).gameObject);
			Scenes.Set(pad, "m_ButtonStartOn", Obj("ButtonStartOn", root.transform, false));
			Scenes.Set(pad, "m_ButtonStopOn", Obj("ButtonStopOn", root.transform, false));
			return pad;
		}
	}
}
