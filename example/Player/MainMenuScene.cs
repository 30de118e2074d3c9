// The MainMenu scene's objects, as its scene file would hold them: the menu canvas with its
// MainMenu root script, the cameras and drone parts it links by name, the looping stage list (six
// bars, stages WhiteCity and Tutorial in turn), the drone choice menus, the fade and the exit popup;
// the stage, play and exit labels take the localized texts.
using Common;
using Global;
using Menu;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Player
{
	public static class MainMenuScene
	{
		static readonly string[] Eyes = { "LorvovanEye", "LorvovanDriveEye" };
		static readonly string[] Drones = { "Lorvovan", "LorvovanDrive", "Lightrone" };
		static readonly string[] Arms = { "LorvovanArm0", "LorvovanArm1", "LorvovanArm2", "LorvovanArm3" };
		static readonly string[] Halos = { "LorvovanArmHalo0", "LorvovanArmHalo1", "LorvovanArmHalo2", "LorvovanArmHalo3" };
		static readonly string[] Stages = { "WhiteCity", "Tutorial" };

		public static MainMenu Create()
		{
			new GameObject("Test Scene").AddComponent<TestScene>();
			var mainCamera = new GameObject("Main Camera");
			mainCamera.AddComponent<Camera>().enabled = false;
			mainCamera.AddComponent<Bloom>().enabled = false;
			mainCamera.AddComponent<Animator>();
			new GameObject("UI Camera").AddComponent<Camera>();
			foreach (string name in new[] { "LorvovanDriveHeadLight" }.Concat(Eyes).Concat(Arms))
				new GameObject(name).AddComponent<Renderer>();
			foreach (string name in Drones)
			{
				var drone = new GameObject(name);
				drone.AddComponent<Animator>();
				drone.AddComponent<AnimatorInfo>();
			}
			foreach (string name in new[] { "LightroneHeadHalo" }.Concat(Halos))
				new GameObject(name);

			// A world-space canvas: the stage bars pass the selected band around y = 1006.7.
			var root = new GameObject("MainMenu");
			root.SetActive(false);
			root.transform.position = new Vector3(0f, 1000f, 0f);
			root.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			root.AddComponent<Canvas>();
			MainMenu menu = root.AddComponent<MainMenu>();

			var touch = new GameObject[3];
			for (int i = 0; i < touch.Length; i++)
				(touch[i] = Rect("TouchTheScreen" + i, root.transform).gameObject).SetActive(false);
			RectTransform menuButton = Rect("MenuButton", root.transform);
			var menuButtons = new[] { Button("Ranking", menuButton, menu.ButtonRanking), Button("Controller", menuButton, menu.ButtonController), Button("Help", menuButton, menu.ButtonHelp) };
			foreach (RectTransform button in menuButtons)
				button.localPosition = new Vector3(0f, -230f, 0f);

			RectTransform scroll = Rect("SelectGame", root.transform);
			scroll.gameObject.SetActive(false);
			scroll.localPosition = new Vector3(0f, 33.7f, 0f);
			scroll.sizeDelta = new Vector2(400f, 225f);
			RectTransform content = Rect("Content", scroll);
			content.AddComponent<GridLayoutGroup>().spacing = new Vector2(10f, 10f);
			content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(90f, 90f);
			var scrollRect = scroll.gameObject.AddComponent<LoopVerticalScrollRect>();
			scrollRect.content = content;
			int bars = 6;
			var items = new StageItem[bars];
			var bar = new RectTransform[bars];
			var bg = new Image[bars];
			var fg = new Image[bars];
			var text = new Text[bars];
			for (int i = 0; i < bars; i++)
			{
				RectTransform row = Rect("Stage" + i, content);
				items[i] = row.gameObject.AddComponent<StageItem>();
				Scenes.Set(items[i], "menuIndex", i);
				Scenes.Set(items[i], "stageNumber", i % Stages.Length);
				Scenes.Set(items[i], "m_UseDrone", new[] { DroneType.Lorvovan, DroneType.LorvovanDrive, DroneType.Lightrone });
				bar[i] = Button(Stages[i % Stages.Length], row, () => { });
				bg[i] = Rect("BG", bar[i]).gameObject.AddComponent<Image>();
				fg[i] = Rect("FG", bar[i]).gameObject.AddComponent<Image>();
				text[i] = Label(Stages[i % Stages.Length].ToLowerInvariant(), bar[i]);
			}
			for (int i = 0; i < bars; i++)
			{
				int index = i;
				bar[i].GetComponent<Button>().onClick.AddListener(() => menu.ButtonGameSelect(index));
			}

			var droneMenus = new SelectDroneMenu[Stages.Length];
			for (int s = 0; s < droneMenus.Length; s++)
			{
				int stage = s;
				RectTransform panel = Rect("SelectDroneMenu" + s, root.transform);
				panel.gameObject.SetActive(false);
				droneMenus[s] = new SelectDroneMenu { m_IsAvailable = true, m_Object = panel.gameObject, m_MenuAni = panel.AddComponent<Animator>() };
				droneMenus[s].m_Button = new[] { DroneButton("ButtonLorvovan", panel, menu.ButtonLorvovan), DroneButton("ButtonLorvovanDrive", panel, menu.ButtonLorvovanDrive), DroneButton("ButtonLightrone", panel, menu.ButtonLightrone) };
				Label("play", Button("Play", panel, menu.ButtonPlay));
				Button("Close", panel, () => menu.ButtonCloseSelectDrone(stage));
			}

			RectTransform fade = Rect("FadeScreen", root.transform);
			FadeScreen fadeScreen = fade.AddComponent<FadeScreen>();
			Scenes.Set(fadeScreen, "m_FadeImage", fade.AddComponent<Image>());
			Scenes.Set(fadeScreen, "m_FadeColor", Color.black);
			Scenes.Set(fadeScreen, "m_FadeTime", 1f);
			RectTransform popupExit = Rect("PopupExit", root.transform);
			popupExit.gameObject.SetActive(false);
			Label("exit", popupExit);
			Button("Yes", popupExit, menu.ButtonExit);
			Button("No", popupExit, menu.ButtonExitNo);

			Scenes.Set(menu, "m_TouchTheScreen", touch);
			Scenes.Set(menu, "m_MainCameraName", "Main Camera");
			Scenes.Set(menu, "m_UICameraName", "UI Camera");
			Scenes.Set(menu, "m_MenuButton", menuButton);
			Scenes.Set(menu, "m_MenuButtons", menuButtons);
			Scenes.Set(menu, "m_SelectGameScrollRect", scrollRect);
			Scenes.Set(menu, "m_StageItem", items);
			Scenes.Set(menu, "m_SelectGameButton", bar);
			Scenes.Set(menu, "m_SelectGameBG", bg);
			Scenes.Set(menu, "m_SelectGameFG", fg);
			Scenes.Set(menu, "m_SelectGameText", text);
			Scenes.Set(menu, "m_SelectDroneMenu", droneMenus);
			Scenes.Set(menu, "m_FadeScreen", fadeScreen);
			Scenes.Set(menu, "m_PopupExit", popupExit.gameObject);
			Scenes.Set(menu, "m_DroneEyeRenderCount", Eyes.Length);
			Scenes.Set(menu, "m_DroneEyeRenderName", Eyes);
			Scenes.Set(menu, "m_DroneHeadLightName", "LorvovanDriveHeadLight");
			Scenes.Set(menu, "m_DroneAnimatorCount", Drones.Length);
			Scenes.Set(menu, "m_DroneAnimatorName", Drones);
			Scenes.Set(menu, "m_LorvovanFlightArmRenderName", Arms);
			Scenes.Set(menu, "m_LorvovanFlightArmHaloName", Halos);
			Scenes.Set(menu, "m_LightroneHeadHaloName", "LightroneHeadHalo");
			Scenes.Set(menu, "m_BGM", Rect("BGM", root.transform).AddComponent<AudioSource>());
			Scenes.Set(menu, "m_EffectAudio", Rect("EffectAudio", root.transform).AddComponent<AudioSource>());
			Scenes.Set(menu, "m_BGMClip", new AudioClip { name = "MainMenuBGM" });
			Scenes.Set(menu, "m_EffectClip", new AudioClip { name = "MenuOpen" });
			Scenes.Set(menu, "m_SceneName", Stages);
			root.SetActive(true);
			return menu;
		}

		static T AddComponent<T>(this Component owner) where T : Component { return owner.gameObject.AddComponent<T>(); }

		static RectTransform Rect(string name, Transform parent)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go.AddComponent<RectTransform>();
		}

		static RectTransform Button(string name, Transform parent, UnityAction click)
		{
			RectTransform rect = Rect(name, parent);
			rect.AddComponent<Button>().onClick.AddListener(click);
			return rect;
		}

		/// <summary>A label that LocalizedText fills from the table of the player's language when it wakes.</summary>
		static Text Label(string key, Transform parent)
		{
			Text text = Rect("Text", parent).AddComponent<Text>();
			Scenes.Set(text.AddComponent<Localization.LocalizedText>(), "m_Key", key);
			return text;
		}

		/// <summary>A drone button whose pressed look is its "Pressed" child.</summary>
		static ButtonActivate DroneButton(string name, Transform parent, UnityAction click)
		{
			RectTransform rect = Button(name, parent, click);
			var look = rect.AddComponent<ButtonActivate>();
			Scenes.Set(look, "normalObject", Rect("Normal", rect).gameObject);
			GameObject pressed = Rect("Pressed", rect).gameObject;
			pressed.SetActive(false);
			Scenes.Set(look, "pressedObject", pressed);
			look.changeObject = true;
			return look;
		}
	}
}
