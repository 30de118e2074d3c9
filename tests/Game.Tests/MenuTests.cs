using System.Linq;
using Global;
using Manager;
using Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>Moves to the MainMenu scene through Loading, as Init does, and waits for the menu's list to settle.</summary>
		private static MainMenu OpenMenu(bool firstRun)
		{
			GlobalInstance.Instance.FirstRun = firstRun;
			EngineLoop.SceneLoader = name =>
			{
				if (name == "Loading" || name == "MainMenu")
					Player.Scenes.Create(name);
			};
			int scenes = EngineLoop.SceneHistory.Count;
			LoadSceneManager.MoveScene("Init", "MainMenu", false);
			Assert.True(EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Count == scenes + 2, 1f));
			MainMenu menu = Object.FindObjectOfType<MainMenu>();
			if (!firstRun)
				Assert.True(EngineLoop.RunUntil(() => !GameHost.Get<bool>(menu, "isTitle"), 5f));
			return menu;
		}

		private static RectTransform[] Bars(MainMenu menu) { return GameHost.Get<RectTransform[]>(menu, "selectGameBarRect"); }

		private static bool InBand(RectTransform bar) { return bar.position.y <= 1010f + 4.828f && bar.position.y >= 1010f - 11.348f; }

		[Theory]
		[InlineData("ButtonLorvovan", DroneType.Lorvovan, GameMode.Game_Flight)]
		[InlineData("ButtonLorvovanDrive", DroneType.LorvovanDrive, GameMode.Game_Drive)]
		[InlineData("ButtonLightrone", DroneType.Lightrone, GameMode.Game_Flight)]
		public void PlayStartsTheSelectedStageWithTheChosenDroneAndItsMode(string droneButton, DroneType drone, GameMode mode)
		{
			using (new GameHost())
			{
				GlobalInstance.Instance.RetryGame = true;
				MainMenu menu = OpenMenu(false);
				int stage = GameHost.Get<int>(menu, "selectStageNum");
				Assert.True(InBand(Bars(menu)[GameHost.Get<int>(menu, "selectIndex")]));

				GameHost.Call(menu, droneButton);
				menu.ButtonPlay();
				string next = GameHost.Get<string[]>(menu, "m_SceneName")[stage];
				Assert.True(EngineLoop.RunUntil(() => EngineLoop.SceneHistory.Last() == next, 5f));

				Assert.Equal(new[] { "Loading", "MainMenu", "Loading", next }, EngineLoop.SceneHistory);
				Assert.Equal("WhiteCity", next);
				Assert.False(GlobalInstance.Instance.RetryGame);
				Assert.Equal(drone, GlobalInstance.Instance.SelectDrone);
				Assert.Equal(mode, GlobalInstance.Instance.CurrentGameMode);
			}
		}

		[Fact]
		public void TitleWaitsThreeSecondsForAKeyOnTheFirstRunOnly()
		{
			using (new GameHost())
			{
				MainMenu menu = OpenMenu(true);
				GameObject prompt = GameHost.Get<GameObject[]>(menu, "m_TouchTheScreen")[GlobalInstance.Instance.GetLanguageIndex()];
				GameObject list = GameHost.Get<UI.LoopVerticalScrollRect>(menu, "m_SelectGameScrollRect").gameObject;
				Assert.True(EngineLoop.RunUntil(() => prompt.activeSelf, 5f));
				Input.SetKey(KeyCode.Space, true);
				EngineLoop.Run(0.5f);
				Assert.False(list.activeSelf);

				Assert.True(EngineLoop.RunUntil(() => list.activeSelf, 2f));
				Assert.False(prompt.activeSelf);
				Input.SetKey(KeyCode.Space, false);
				Assert.True(EngineLoop.RunUntil(() => !GameHost.Get<bool>(menu, "isTitle"), 5f));
				Assert.False(GlobalInstance.Instance.FirstRun);

				// A later visit opens the menu without the prompt or a key.
				menu = OpenMenu(false);
				Assert.False(GameHost.Get<GameObject[]>(menu, "m_TouchTheScreen")[GlobalInstance.Instance.GetLanguageIndex()].activeSelf);
			}
		}

		[Fact]
		public void EscapeOpensTheExitPopupWhoseButtonsCloseItOrQuit()
		{
			using (new GameHost())
			{
				MainMenu menu = OpenMenu(false);
				GameObject popup = GameHost.Get<GameObject>(menu, "m_PopupExit");
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.Frame();
				Assert.True(popup.activeSelf);

				popup.transform.Find("No").GetComponent<Button>().onClick.Invoke();
				Assert.False(popup.activeSelf);
				Assert.False(EngineLoop.QuitRequested);
				popup.transform.Find("Yes").GetComponent<Button>().onClick.Invoke();
				Assert.True(EngineLoop.QuitRequested);
			}
		}

		[Theory]
		[InlineData(1014.8f, true)]
		[InlineData(998.7f, true)]
		[InlineData(1014.9f, false)]
		[InlineData(998.6f, false)]
		public void TheBarInTheSelectedBandBecomesTheStage(float y, bool selected)
		{
			using (new GameHost())
			{
				MainMenu menu = OpenMenu(false);
				RectTransform[] bars = Bars(menu);
				int current = GameHost.Get<int>(menu, "selectIndex");
				int other = (current + 1) % bars.Length;
				bars[current].position = new Vector3(0f, 900f, 0f);
				bars[other].position = new Vector3(0f, y, 0f);
				EngineLoop.Frame();

				Assert.Equal(selected ? other : current, GameHost.Get<int>(menu, "selectIndex"));
				Assert.Equal(selected ? other % 2 : current % 2, GameHost.Get<int>(menu, "selectStageNum"));
				Assert.Equal(selected, GameHost.Get<Text[]>(menu, "m_SelectGameText")[other].enabled);
			}
		}

		[Theory]
		[InlineData(1)]
		[InlineData(-1)]
		public void GameSelectScrollsTheNextBarIntoTheBand(int step)
		{
			using (new GameHost())
			{
				MainMenu menu = OpenMenu(false);
				RectTransform[] bars = Bars(menu);
				int current = GameHost.Get<int>(menu, "selectIndex");
				int sibling = bars[current].GetSiblingIndex() + step;
				int target = bars.ToList().FindIndex(b => b.GetSiblingIndex() == sibling);
				float y = bars[target].position.y;

				bars[target].GetChild(0).GetComponent<Button>().onClick.Invoke();
				Assert.True(EngineLoop.RunUntil(() => GameHost.Get<int>(menu, "selectIndex") == target, 1f));
				Assert.True(InBand(bars[target]));
				Assert.Equal(step > 0, bars[target].position.y > y);
				Assert.Equal(target % 2, GameHost.Get<int>(menu, "selectStageNum"));
			}
		}

		[Fact]
		public void ADroneButtonRecordsTheDroneOnTheStageAndPressesOnlyItsButton()
		{
			using (new GameHost())
			{
				MainMenu menu = OpenMenu(false);
				int stage = GameHost.Get<int>(menu, "selectStageNum");
				SelectDroneMenu droneMenu = GameHost.Get<SelectDroneMenu[]>(menu, "m_SelectDroneMenu")[stage];
				droneMenu.m_Button[0].Enable();

				droneMenu.m_Button[1].GetComponent<Button>().onClick.Invoke();

				foreach (StageItem item in GameHost.Get<StageItem[]>(menu, "m_StageItem"))
					Assert.Equal(item.GetStageNum() == stage ? DroneType.LorvovanDrive : DroneType.Lorvovan, item.GetSelectDrone());
				Assert.Equal(new[] { false, true, false }, droneMenu.m_Button.Select(b => b.IsActive()));
				Assert.Equal(new[] { false, true, false }, droneMenu.m_Button.Select(b => b.transform.Find("Pressed").gameObject.activeSelf));
				Material eye = GameObject.Find("LorvovanDriveEye").GetComponent<Renderer>().material;
				Assert.True(eye.IsKeywordEnabled("_EMISSION"));
				Assert.False(GameObject.Find("LorvovanEye").GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
			}
		}

		[Fact]
		public void LoopVerticalScrollRectMovesRowsBetweenTheEndsAndKeepsTheOthersInPlace()
		{
			using (new GameHost())
			{
				var view = new GameObject("View");
				view.SetActive(false);
				RectTransform viewRect = view.AddComponent<RectTransform>();
				viewRect.sizeDelta = new Vector2(400f, 225f);
				var content = new GameObject("Content");
				content.transform.SetParent(viewRect, false);
				RectTransform contentRect = content.AddComponent<RectTransform>();
				// Rows 90 high and 10 apart, wider than high so the vertical list must take heights.
				content.AddComponent<GridLayoutGroup>().cellSize = new Vector2(300f, 90f);
				content.GetComponent<GridLayoutGroup>().spacing = new Vector2(40f, 10f);
				var rows = new RectTransform[6];
				for (int i = 0; i < rows.Length; i++)
				{
					var row = new GameObject("Row" + i);
					row.transform.SetParent(contentRect, false);
					rows[i] = row.AddComponent<RectTransform>();
				}
				// Content top 100 above the view top: between the two thresholds (50 and 150).
				contentRect.anchoredPosition = new Vector2(0f, 212.5f);
				var scroll = view.AddComponent<UI.LoopVerticalScrollRect>();
				scroll.content = contentRect;
				view.SetActive(true);
				System.Func<RectTransform, float> y = r => viewRect.InverseTransformPoint(r.position).y;
				Assert.Equal(new[] { 212.5f, 112.5f, 12.5f, -87.5f, -187.5f, -287.5f }, rows.Select(y));

				scroll.BeginStartPosition();
				scroll.SetStartPosition(new Vector2(0f, 60f));
				Assert.Equal(new[] { 5, 0, 1, 2, 3, 4 }, rows.Select(r => r.GetSiblingIndex()));
				Assert.Equal(new[] { -327.5f, 172.5f, 72.5f, -27.5f, -127.5f, -227.5f }, rows.Select(y));

				scroll.SetStartPosition(new Vector2(0f, -60f));
				Assert.Equal(new[] { 1, 2, 3, 4, 5, 0 }, rows.Select(r => r.GetSiblingIndex()));
				Assert.Equal(new[] { 152.5f, 52.5f, -47.5f, -147.5f, -247.5f, 252.5f }, rows.Select(y));
				scroll.EndStartPosition();
			}
		}

		[Theory]
		[InlineData(ButtonActivate.ActiveStyle.Active_Object)]
		[InlineData(ButtonActivate.ActiveStyle.Active_Image)]
		[InlineData(ButtonActivate.ActiveStyle.Active_Color)]
		public void ButtonActivateShowsThePressedLookUntilDisabledOrWhileHovered(ButtonActivate.ActiveStyle style)
		{
			using (new GameHost())
			{
				var go = new GameObject("Button");
				var button = go.AddComponent<ButtonActivate>();
				var image = go.AddComponent<Image>();
				var normal = new GameObject("Normal");
				var pressed = new GameObject("Pressed");
				pressed.SetActive(false);
				var normalSprite = new Sprite();
				var pressedSprite = new Sprite();
				image.sprite = normalSprite;
				Player.Scenes.Set(button, "activeStyle", style);
				Player.Scenes.Set(button, "normalObject", normal);
				Player.Scenes.Set(button, "pressedObject", pressed);
				Player.Scenes.Set(button, "mainImage", image);
				Player.Scenes.Set(button, "normalSprite", normalSprite);
				Player.Scenes.Set(button, "pressedSprite", pressedSprite);
				Player.Scenes.Set(button, "pressedColor", Color.gray);
				button.changeObject = true;
				System.Func<object[]> look = () => new object[] { normal.activeSelf, pressed.activeSelf, image.sprite, image.color };

				object[] before = look();
				button.Enable();
				object[] on = look();
				Assert.True(button.IsActive());
				Assert.Equal(style == ButtonActivate.ActiveStyle.Active_Object ? new object[] { false, true, normalSprite, Color.white }
					: style == ButtonActivate.ActiveStyle.Active_Image ? new object[] { true, false, pressedSprite, Color.white }
					: new object[] { true, false, normalSprite, Color.gray }, on);

				button.Disable();
				Assert.False(button.IsActive());
				Assert.Equal(before, look());

				button.mouseOver = true;
				button.OnPointerEnter(null);
				Assert.Equal(on, look());
				button.OnPointerExit(null);
				EngineLoop.Frame();
				Assert.False(button.IsActive());
				Assert.Equal(before, look());
			}
		}

		[Fact]
		public void AnimatorInfoTakesATriggerAgainOnceItsStateHasPlayed()
		{
			using (new GameHost())
			{
				var drone = new GameObject("Drone");
				Animator animator = drone.AddComponent<Animator>();
				var info = drone.AddComponent<UI.AnimatorInfo>();
				info.SetAnimator(animator);
				info.SetTrigger("Play");
				EngineLoop.Frame();
				Assert.Equal("Play", GameHost.Get<string>(info, "currentTrigger"));

				// The state the trigger leads to, its clip as long as the one before (the stand-in's clips have no length).
				animator.Play("Lorvovan_Play");
				EngineLoop.Run(0.1f);
				Assert.Equal("", GameHost.Get<string>(info, "currentTrigger"));
			}
		}

		[Fact]
		public void TextAnimationRevealsOneCharacterABracketedRunAtOnceAndAllOnSkip()
		{
			using (new GameHost())
			{
				var go = new GameObject("Text");
				Text text = go.AddComponent<Text>();
				var animation = go.AddComponent<TextAnimation>();
				text.text = "ab[cd]e";
				animation.PlayText();
				Assert.Equal("", text.text);
				animation.InvokeRepeating("ReadText", 0f, 0.1f);
				var shown = new System.Collections.Generic.List<string>();
				for (int i = 0; i < 30; i++)
				{
					EngineLoop.Frame();
					if (shown.LastOrDefault() != text.text)
						shown.Add(text.text);
				}
				Assert.Equal(new[] { "a", "ab", "ab[cd]", "ab[cd]e" }, shown);
				Assert.True(animation.IsEnd());
				Assert.False(animation.IsInvoking("ReadText"));

				animation.PlayText();
				animation.InvokeRepeating("ReadText", 0f, 0.1f);
				EngineLoop.Frame();
				animation.SendMessage("SkipEnabled");
				EngineLoop.Run(0.2f);
				Assert.Equal("ab[cd]e", text.text);
				Assert.True(animation.IsEnd());
				Assert.False(animation.IsInvoking("ReadText"));
			}
		}
	}
}
