/*
 * Reveals a UI Text a character at a time. PlayText saves the full text on its first call, clears
 * the label and resets the counters. Each ReadText call shows one more character. A skip request
 * shows everything at once, and ReadText cancels its own pending invocations by name when it
 * finishes. IsEnd reports whether the reveal has finished.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour {
	private string m_sText;
	private int m_nCurrentLen;
	private int m_nTotalLen;
	private bool m_isEnd;
	private bool m_isSkip;

	void Start () {
		m_isEnd = false;
	}


	void ButtonEnabled() {
	}

	void SkipEnabled() {
		m_isSkip = true;
	}

	public void PlayText() {
		if (m_sText == null) {
			// Captured only once, so later PlayText calls replay this first text even if the label
			// has changed since.
			m_sText = GetComponent<UnityEngine.UI.Text>().text;
		}
		GetComponent<UnityEngine.UI.Text>().text = string.Empty;

		m_isEnd = false;
		m_isSkip = false;
		m_nCurrentLen = 1;
		m_nTotalLen = m_sText.Length;
	}

	void ReadText() {
		string sOneText = m_sText.Substring (0, m_nCurrentLen);
		string sInputText = string.Empty;
		// The skip takes effect on the next ReadText call, not when SkipEnabled is called.
		if (m_isSkip) {
			m_isEnd = true;
			m_isSkip = false;

			GetComponent<UnityEngine.UI.Text>().text = m_sText;

			CancelInvoke ("ReadText");
			
			Invoke ("ButtonEnabled", 0.5f);

		} else {
			// A bracketed run is shown whole. Example: "a[b]c" shows "a", then "a[b]", then
			// "a[b]c", and then ends.
			if (sOneText [m_nCurrentLen - 1].Equals ('[')) {
				int nLastIndex = m_sText.IndexOf (']', m_nCurrentLen);
				m_nCurrentLen = nLastIndex + 1;
			}

			sInputText = m_sText.Substring (0, m_nCurrentLen);

			GetComponent<UnityEngine.UI.Text>().text = sInputText;
		
			m_nCurrentLen++;
		
			if (m_nCurrentLen > m_nTotalLen) {
				m_isEnd = true;
				ButtonEnabled ();
				CancelInvoke ("ReadText");
			}

		}

	}
	public bool IsEnd() {
		return m_isEnd;
	}

}
