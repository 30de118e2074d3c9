using System;
using System.IO;
using Common;
using Localization;
using Lorvovan.Etc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LocalizationPopupTests
	{
		[Theory]
		[InlineData(SystemLanguage.Korean, "종료")]
		[InlineData(SystemLanguage.Japanese, "終了")]
		[InlineData(SystemLanguage.English, "Exit")]
		public void LocalizedTextShowsTheEntryOfTheSystemLanguage(SystemLanguage language, string expected)
		{
			using (new GameHost())
			{
				try
				{
					Application.systemLanguage = language;
					var label = new GameObject("Label");
					label.AddComponent<Text>();
					Player.Scenes.Set(label.AddComponent<LocalizedText>(), "m_Key", "exit");
					EngineLoop.Frame();

					Assert.Equal(expected, label.GetComponent<Text>().text);
					Assert.NotNull(GameObject.Find("Localization Manager"));
				}
				finally
				{
					Application.systemLanguage = SystemLanguage.English;
				}
			}
		}

		[Fact]
		public void MissingLocalizationKeyOrPopupMessageGivesEmpty()
		{
			using (new GameHost())
			{
				Assert.Equal("Empty", LocalizationManager.Instance.GetLocalizedValue("no such key"));
				Assert.Equal("Play", LocalizationManager.Instance.GetLocalizedValue("play"));

				// With no popup in the scene, Instance makes one that has no messages, and wakes without an error.
				TextWriter error = Console.Error;
				var logged = new StringWriter();
				Console.SetError(logged);
				try
				{
					Assert.Equal("Empty", Popup.Instance.GetMessage((int)PopupMessage.FileSaved));
				}
				finally
				{
					Console.SetError(error);
				}
				Assert.Equal("", logged.ToString());
			}
		}

		/// <summary>The popup as its scene holds it: panels, texts and the message table.</summary>
		private static Popup CreatePopup()
		{
			var root = new GameObject("Popup");
			root.SetActive(false);
			Popup popup = root.AddComponent<Popup>();
			popup.popupMask = new GameObject("Mask");
			popup.popupMask.SetActive(false);
			popup.popupOk = Panel("Ok", out popup.messageOk);
			popup.popupYesNo = Panel("YesNo", out popup.messageYesNo);
			popup.popupAuto = Panel("Auto", out popup.messageAuto);
			popup.messageJson = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Common", "PopupMessage.json")));
			root.SetActive(true);
			return popup;
		}

		private static GameObject Panel(string name, out Text message)
		{
			var panel = new GameObject(name);
			panel.AddComponent<RectTransform>();
			message = panel.AddComponent<Text>();
			panel.SetActive(false);
			return panel;
		}

		[Fact]
		public void OkPopupShowsItsMessageAndButtonOkClosesItAndCallsBack()
		{
			using (new GameHost())
			{
				Popup popup = CreatePopup();
				int ok = 0;
				Popup.Instance.CreatePopup(PopupMessage.FileSaved, () => ok++, null, null);

				Assert.Same(popup, Popup.Instance);
				Assert.True(popup.popupMask.activeSelf && popup.popupOk.activeSelf && popup.IsEnabled());
				Assert.False(popup.popupYesNo.activeSelf);
				Assert.Equal("File saved.", popup.messageOk.text);
				Assert.Equal(80f, popup.popupOk.GetComponent<RectTransform>().sizeDelta.x);

				popup.ButtonOk();
				Assert.False(popup.popupMask.activeSelf || popup.popupOk.activeSelf || popup.IsEnabled());
				Assert.Equal(1, ok);

				// A message of the caller's own shows the same way.
				popup.CreatePopup("Saved to slot 2.", PopupMessage.FileSaved, null, null, null);
				Assert.True(popup.popupMask.activeSelf && popup.popupOk.activeSelf && popup.IsEnabled());
				Assert.Equal("Saved to slot 2.", popup.messageOk.text);
			}
		}

		[Theory]
		[InlineData(PopupMessage.FileNotFound, false)]
		[InlineData(PopupMessage.WorkingBlock, true)]
		[InlineData(PopupMessage.FileSaved, false)]
		[InlineData(PopupMessage.DoYouWantToQuit, true)]
		[InlineData(PopupMessage.ChangeToFlightMode, false)]
		public void PopupMessageChoosesOkOrYesNo(PopupMessage message, bool yesNo)
		{
			using (new GameHost())
			{
				Popup popup = CreatePopup();
				popup.CreatePopup(message, null, null, null);

				Assert.Equal(yesNo, popup.popupYesNo.activeSelf);
				Assert.Equal(!yesNo, popup.popupOk.activeSelf);
				Assert.Equal(popup.GetMessage((int)message), (yesNo ? popup.messageYesNo : popup.messageOk).text);
			}
		}

		[Fact]
		public void YesNoPopupButtonsCallTheirCallbacksAndKoreanReadsKo()
		{
			using (new GameHost())
			{
				try
				{
					Application.systemLanguage = SystemLanguage.Korean;
					Popup popup = CreatePopup();
					string calls = "";
					popup.CreatePopup(PopupMessage.DoYouWantToQuit, () => calls += "ok", () => calls += "yes", () => calls += "no");
					Assert.Equal("종료하시겠습니까?", popup.messageYesNo.text);
					popup.ButtonYes();
					Assert.False(popup.popupYesNo.activeSelf || popup.popupMask.activeSelf);

					popup.CreatePopup(PopupMessage.WorkingBlock, () => calls += "ok", () => calls += "yes", () => calls += "no");
					popup.ButtonCancel();

					Assert.Equal("yesno", calls);
					Assert.Equal("Empty", popup.GetMessage((int)PopupMessage.PopupMessage_Max));
				}
				finally
				{
					Application.systemLanguage = SystemLanguage.English;
				}
			}
		}

		[Fact]
		public void AutoPopupClosesItselfAfterItsTime()
		{
			using (new GameHost())
			{
				Popup popup = CreatePopup();
				popup.CreateAutoPopup(PopupMessage.ChangeToDriveMode, null, null, null, 1f);

				Assert.True(popup.popupAuto.activeSelf);
				Assert.False(popup.popupMask.activeSelf);
				Assert.Equal("Changing to drive mode.", popup.messageAuto.text);
				EngineLoop.Run(0.9f);
				Assert.True(popup.popupAuto.activeSelf);
				Assert.True(EngineLoop.RunUntil(() => !popup.popupAuto.activeSelf, 0.2f));
			}
		}

		/// <summary>A fade screen of one second and the given inspector type, before its Start.</summary>
		private static FadeScreen CreateFade(string type = "Fade_None")
		{
			var go = new GameObject("Fade");
			Image image = go.AddComponent<Image>();
			FadeScreen fade = go.AddComponent<FadeScreen>();
			Player.Scenes.Set(fade, "m_FadeImage", image);
			Player.Scenes.Set(fade, "m_FadeColor", Color.black);
			Player.Scenes.Set(fade, "m_FadeTime", 1f);
			Player.Scenes.Set(fade, "m_FadeType", Enum.Parse(typeof(FadeScreen).GetNestedType("FadeType", System.Reflection.BindingFlags.NonPublic), type));
			return fade;
		}

		[Theory]
		[InlineData("FadeIn", "call", 1f, 0f, false)]
		[InlineData("FadeOut", "call", 0f, 1f, true)]
		[InlineData("FadeInOut", "call", 1f, 1f, true)]
		[InlineData("FadeOutIn", "call", 0f, 0f, false)]
		[InlineData("FadeInOut", "inspector", 1f, 1f, true)]
		[InlineData("FadeOutIn", "inspector", 0f, 0f, false)]
		[InlineData("FadeOutIn", "call before Start", 0f, 0f, false)]
		public void FadeDrivesTheAlphaToItsEndAndLeavesTheObjectAsTheClassSays(string method, string how, float startAlpha, float endAlpha, bool activeAtEnd)
		{
			using (new GameHost())
			{
				FadeScreen fade = CreateFade(how == "inspector" ? "Fade_" + method.Substring(4) : "Fade_None");
				Image image = fade.GetComponent<Image>();
				if (how != "call before Start")
					EngineLoop.Frame();
				// A call after Start: no wait, half a second a fade, a quarter between the two fades of
				// InOut and OutIn. Before Start, a call with no times takes the inspector's second.
				System.Reflection.MethodInfo fadeMethod = typeof(FadeScreen).GetMethod(method);
				if (how == "call")
					fadeMethod.Invoke(fade, fadeMethod.GetParameters().Length == 3 ? new object[] { 0f, 0.5f, 0.25f } : new object[] { 0f, 0.5f });
				else if (how == "call before Start")
					fadeMethod.Invoke(fade, new object[] { 0f, 0f, 0f });

				Assert.Equal(startAlpha, image.color.a, 1);
				Assert.True(fade.gameObject.activeSelf);
				float low = image.color.a, high = low;
				for (int frame = 1; frame <= 240; frame++)
				{
					EngineLoop.Frame();
					low = Math.Min(low, image.color.a);
					high = Math.Max(high, image.color.a);
					if (frame == 12)
						Assert.InRange(image.color.a, 0.05f, 0.95f);
				}

				Assert.Equal(new[] { 0f, 1f }, new[] { low, high });
				Assert.Equal(endAlpha, image.color.a);
				Assert.Equal(activeAtEnd, fade.gameObject.activeSelf);
			}
		}

		[Fact]
		public void FadeWaitsFirstAndScreenOffHoldsBlackUntilScreenOn()
		{
			using (new GameHost())
			{
				FadeScreen fade = CreateFade();
				Image image = fade.GetComponent<Image>();
				EngineLoop.Frame();
				fade.FadeIn(0.5f, 0.5f);
				EngineLoop.Run(0.4f);
				Assert.Equal(1f, image.color.a);
				EngineLoop.Run(1f);
				Assert.False(fade.gameObject.activeSelf);

				fade.ScreenOff();
				EngineLoop.Run(1f);
				Assert.Equal(1f, image.color.a);
				Assert.True(fade.gameObject.activeSelf);
				fade.ScreenOn();
				Assert.False(fade.gameObject.activeSelf);
			}
		}

		private class Receiver : MonoBehaviour
		{
			public string log = "";

			void Clicked(string name) { log += "click:" + name + ";"; }

			void Pressed(bool pressed) { log += "press:" + pressed + ";"; }
		}

		[Fact]
		public void ClickObjectNotifyRelaysClicksAndPressesToTheOtherComponent()
		{
			using (new GameHost())
			{
				Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
				var button = new GameObject("StartButton");
				ClickObjectNotify notify = button.AddComponent<ClickObjectNotify>();
				button.AddComponent<TextEventTrigger>();
				notify.otherComponent = receiver;
				notify.clickMethod = "Clicked";
				notify.pressMethod = "Pressed";

				button.SendMessage("OnPress", true);
				button.SendMessage("OnClick");

				Assert.Equal("press:True;click:StartButton;", receiver.log);
			}
		}
	}
}
