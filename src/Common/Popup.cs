/*
 * Shows localized messages in three boxes: an OK box, a yes/no box and a box that closes itself on
 * a timer. Messages come from a JSON asset whose ko and en arrays are loaded into tables keyed by
 * array index, and GetMessage picks the table by system language. A static Instance finds or
 * creates the shared component. Each Create call stores three callbacks, and each button handler
 * hides its box and the mask before calling its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
	[System.Serializable]
	public class JsonPopupData
	{
		/// <summary>
		/// JsonUtility fills this from a top-level "message" object holding the two string arrays.
		/// </summary>
		public PopupData message = new PopupData();
	}

	[System.Serializable]
	public class PopupData
	{
		public string[] ko;
		public string[] en;
	}

	public class Popup : MonoBehaviour
	{
		#region Singleton
		/// <summary>
		/// Serializes the find-or-create step in Instance.
		/// </summary>
		static object mLock = new object ();
		private static Popup mInstance = null;
	    /// <summary>
	    /// Callbacks from the latest Create call. Each call replaces all three, so a null argument
	    /// clears the earlier one.
	    /// </summary>
	    private System.Action okAction = null;
	    private System.Action yesAction = null;
	    private System.Action noAction = null;

	    public static Popup Instance
		{
			get
			{
				lock(mLock)
				{
					if (mInstance == null) 
					{
						// When the scene has no Popup, a bare one is created whose box, text and
						// message fields start unassigned.
						mInstance = FindObjectOfType (typeof(Popup)) as Popup;
						if (mInstance == null) 
						{
							var gameObject = new GameObject("Popup");
							mInstance = gameObject.AddComponent<Popup>();
						}
					}
					return mInstance;
				}
			}
		}
		#endregion

		#region Variable
		public GameObject popupMask;

		public GameObject popupOk;
		public GameObject popupYesNo;
		public GameObject popupAuto;

		public Text messageOk;
		public Text messageYesNo;
		public Text messageAuto;

		public TextAsset messageJson;
		Dictionary<int, string> _textTableKo = new Dictionary<int, string> ();
		Dictionary<int, string> _textTableEn = new Dictionary<int, string> ();

		/// <summary>
		/// Set by CreatePopup and cleared by the button handlers; the auto popup leaves it
		/// unchanged.
		/// </summary>
		private bool isEnabled;
		private bool isLoaded;
		#endregion

		#region Unity Event
		private void Awake ()
		{
			// The first instance to wake becomes the shared one; later ones still load their own
			// tables. One created by Instance has no message asset to load.
			if (mInstance == null) 
			{
				mInstance = this;
			}

			if (!isLoaded && messageJson != null)
				Load ();
		}
		#endregion

		#region Public Interface
		public void ButtonCancel ()
		{
			isEnabled = false;
			popupYesNo.SetActive (false);
			popupMask.SetActive (false);

			if (noAction != null)
				noAction ();
		}

		public void ButtonOk ()
		{
			isEnabled = false;
			popupOk.SetActive (false);
			popupMask.SetActive (false);

			if (okAction != null)
				okAction ();
		}

		public void ButtonYes ()
		{
			isEnabled = false;
			popupYesNo.SetActive (false);
			popupMask.SetActive (false);

	        if (yesAction != null)
				yesAction ();
		}

		private void ClosePopup()
		{
			popupAuto.SetActive (false);
		}

		public void CreateAutoPopup(PopupMessage messageType, System.Action _okAction, System.Action _yesAction, System.Action _noAction, float closeTime)
		{
			popupAuto.SetActive(true);

			string text = GetMessage ((int)messageType);
			okAction = _okAction;
			yesAction = _yesAction;
			noAction = _noAction;

			messageAuto.text = text;
			Vector2 tt = popupAuto.GetComponent<RectTransform>().sizeDelta;
			// Widens the box to the text's preferred width plus 80 units of padding; only the
			// width changes.
			tt.x = messageAuto.preferredWidth + 80f;
			popupAuto.GetComponent<RectTransform>().sizeDelta = tt;

			// Invoke looks up the method by name, so renaming ClosePopup breaks the timer. A close
			// still pending from an earlier auto popup is dropped.
			CancelInvoke("ClosePopup");
			Invoke("ClosePopup", closeTime);
		}

		public void CreateAutoPopup(string message, System.Action _okAction, System.Action _yesAction, System.Action _noAction, float closeTime)
		{
			popupAuto.SetActive(true);

			okAction = _okAction;
			yesAction = _yesAction;
			noAction = _noAction;

			messageAuto.text = message;
			Vector2 tt = popupAuto.GetComponent<RectTransform>().sizeDelta;
			tt.x = messageAuto.preferredWidth + 80f;
			popupAuto.GetComponent<RectTransform>().sizeDelta = tt;

			CancelInvoke("ClosePopup");
			Invoke("ClosePopup", closeTime);
		}

		public void CreatePopup (PopupMessage messageType, System.Action _okAction, System.Action _yesAction, System.Action _noAction)
		{
			isEnabled = true;

			string text = GetMessage ((int)messageType);
			popupMask.SetActive (true);

			okAction = _okAction;
			yesAction = _yesAction;
			noAction = _noAction;

			if (GetType (messageType) == PopUpType.Popup_OK) 
			{
				popupOk.SetActive (true);
				messageOk.text = text;
				Vector2 tt = popupOk.GetComponent<RectTransform>().sizeDelta;
				tt.x = messageOk.preferredWidth + 80f;
				popupOk.GetComponent<RectTransform>().sizeDelta = tt;
			}
			else 
			{
				// The yes/no box keeps its size, unlike the OK box.
				popupYesNo.SetActive (true);
				messageYesNo.text = text;
			}
		}

		public void CreatePopup(string message, PopupMessage messageType, System.Action _okAction, System.Action _yesAction, System.Action _noAction)
		{
			isEnabled = true;

			popupMask.SetActive(true);

			okAction = _okAction;
			yesAction = _yesAction;
			noAction = _noAction;

			// This overload uses the message type only to pick the box: the text is shown as given
			// and no box is resized.
			if (GetType(messageType) == PopUpType.Popup_OK)
			{
				popupOk.SetActive(true);
				messageOk.text = message;
			}
			else
			{
				popupYesNo.SetActive(true);
				messageYesNo.text = message;
			}
		}

		public string GetMessage(int id)
		{
			// Korean uses the ko table and every other language uses the en table; an id missing
			// from that table yields "Empty".
			string temp = "";

			if(Application.systemLanguage == SystemLanguage.Korean)
			{
				if(_textTableKo.ContainsKey(id))
					temp = _textTableKo[id];
				else
					temp = "Empty";
			}
			else
			{
				if(_textTableEn.ContainsKey(id))
					temp = _textTableEn[id];
				else
					temp = "Empty";
			}

			return temp;
		}

		private PopUpType GetType(PopupMessage message)
		{
			PopUpType tempType = PopUpType.Popup_OK;

			// Only WorkingBlock and DoYouWantToQuit get the yes/no box; every other message gets
			// OK.
			switch(message)
			{
				case PopupMessage.WorkingBlock:
				case PopupMessage.DoYouWantToQuit:
					tempType = PopUpType.Popup_YESNO;
					break;
			}

			return tempType;
		}

		public bool IsEnabled()
		{
			return isEnabled;
		}
		#endregion

		#region Private Interface
		private void Load()
		{
			JsonPopupData popupData = JsonUtility.FromJson<JsonPopupData> (messageJson.text);

			// Ids are array positions, so id 3 is the fourth string of each array; GetMessage
			// casts a PopupMessage to int and looks up that position.
			int i = 0;
			for(i = 0; i < popupData.message.ko.Length; i++)
			{
				_textTableKo.Add (i, popupData.message.ko[i]);
			}

			for(i = 0; i < popupData.message.en.Length; i++)
			{
				_textTableEn.Add (i, popupData.message.en[i]);
			}

			isLoaded = true;
		}
		#endregion
	}
}
