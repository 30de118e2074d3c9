/*
 * Drives the alpha of a full-screen image through out, in, out-then-in or in-then-out fades, each
 * after an optional wait. Start sets the starting alpha and phase flags from the inspector's fade
 * type, and the public Fade methods reset the same fields at run time. Update then advances a
 * timer each frame and moves alpha linearly at 1/m_FadeTime per second. Fades that end clear
 * deactivate the object, those that end dark leave it showing, and ScreenOff holds full alpha with
 * Update idle.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Common
{
	public class FadeScreen : MonoBehaviour 
	{
		// ==================================================
		// Member Variable Area
		// ==================================================
		[SerializeField]
		private Image m_FadeImage;
		[SerializeField]
		private Color m_FadeColor;
		[SerializeField]
		private FadeType m_FadeType;
		[SerializeField]
		private float m_FadeTime;
		[SerializeField]
		private float m_WaitTime;

		private float fadeRatio;
		private float currentTime;
		private float currentWaitTime;
		/// <summary>
		/// Pause between the two phases of InOut and OutIn. Only FadeInOut and FadeOutIn set it, so
		/// after Start alone it is zero.
		/// </summary>
		private float mChangeTime;
		/// <summary>
		/// Inspector fade time captured in Start, used when a Fade call passes zero or less.
		/// </summary>
		private float defaultFadeTime;
		private bool isFadeIn;
		private bool isFadeOut;
		private bool isWait;
		private bool isScreenOff;
		// Enum 생성 : 페이드 화면 종류
		private enum FadeType
		{
			Fade_None	  = 0,	// 페이드 없음
			Fade_Out      = 1,	// 밝음에서 어두움
			Fade_In       = 2,	// 어두움에서 밝음
			Fade_OutIn    = 3,	// 밝음에서 어둠후 다시 밝음
			Fade_InOut    = 4,	// 어둠에서 밝음후 다시 어둠
		}
        // ==================================================

        // ==================================================
        // Member Method Area
        // ==================================================
        private void Start()
		{
			// Skipped if ScreenOff ran first, so the held image keeps full alpha.
			if(!isScreenOff)
			{
				// 페이드 인, 페이드 인 아웃은 알파값 초기화 1f, 나머지 0f
				if(m_FadeType == FadeType.Fade_In || m_FadeType == FadeType.Fade_InOut)
					m_FadeColor.a = 1f;
				else
					m_FadeColor.a = 0f;
				// Only the two-phase types use these flags, and each starts in its first phase.
				isFadeIn = m_FadeType == FadeType.Fade_InOut;
				isFadeOut = m_FadeType == FadeType.Fade_OutIn;

				m_FadeImage.color = m_FadeColor;
				// Example: a fade time of 0.5 gives a ratio of 2, so alpha moves fully in half a
				// second. A fade time of zero gives an infinite ratio, and the fade finishes on
				// the first frame.
				fadeRatio = 1f / m_FadeTime;
				
				if(m_WaitTime > 0f)
				{
					isWait = true;
				}
				currentWaitTime = 0f;
				defaultFadeTime = m_FadeTime;
			}
		}

		private void Update()
		{
			// 페이드 종류가 없으면 return
			if(isScreenOff || m_FadeType == FadeType.Fade_None)
				return;

			// While waiting, alpha stays as set and currentTime does not advance.
			if(isWait)
			{
				currentWaitTime += Time.deltaTime;

				if(currentWaitTime > m_WaitTime)
				{
					isWait = false;
					currentWaitTime = 0f;
				}
			}
			else
			{
				currentTime += Time.deltaTime;

				// Fade In
                if (m_FadeType == FadeType.Fade_In)
                {
                    // Alpha is recomputed from elapsed time rather than decremented, so frame rate
                    // changes only smoothness. It can overshoot below zero before being clamped
                    // here.
                    m_FadeColor.a = 1f - currentTime * fadeRatio;
                    if (m_FadeColor.a < 0f)
                    {
                        m_FadeColor.a = 0f;
                        m_FadeType = FadeType.Fade_None;
                        gameObject.SetActive(false);
                    }
                }
				// Fade Out
				else if(m_FadeType == FadeType.Fade_Out)
				{
					m_FadeColor.a = currentTime * fadeRatio;
					if(m_FadeColor.a > 1f)
					{
						m_FadeColor.a = 1f;
						m_FadeType = FadeType.Fade_None;
					}
				}
				// Fade InOut
				else if(m_FadeType == FadeType.Fade_InOut)
				{
					if(isFadeIn)
					{
						m_FadeColor.a = 1f - currentTime * fadeRatio;
						if(m_FadeColor.a < 0f)
						{
							m_FadeColor.a = 0f;
							currentTime = 0f;
							isFadeIn = false;
						}
					}
					else if(isFadeOut)
					{
						m_FadeColor.a = currentTime * fadeRatio;
						if(m_FadeColor.a > 1f)
						{
							m_FadeColor.a = 1f;
							currentTime = 0f;
							m_FadeType = FadeType.Fade_None;
						}
					}
					else
					{
						// Between phases alpha holds at zero until currentTime passes mChangeTime;
						// with a change time of zero, the next phase starts on the next frame.
						if(currentTime > mChangeTime)
						{
							currentTime = 0f;
							isFadeOut = true;
						}
					}
				}
				// Fade OutIn
				else if(m_FadeType == FadeType.Fade_OutIn)
				{
					if(isFadeOut)
					{
						m_FadeColor.a = currentTime * fadeRatio;
						if(m_FadeColor.a>1f)
						{
							m_FadeColor.a = 1f;
							currentTime = 0f;
							isFadeOut = false;
						}
					}
					else if(isFadeIn)
					{
						m_FadeColor.a = 1f - currentTime*fadeRatio;
						if(m_FadeColor.a<0f)
						{
							m_FadeColor.a = 0f;
							currentTime = 0f;
							isFadeIn = false;
							m_FadeType = FadeType.Fade_None;
                            gameObject.SetActive(false);
                        }
					}
					else
					{
						if(currentTime > mChangeTime)
						{
							currentTime = 0f;
							isFadeIn = true;
						}
					}
				}	// if(Fade OutIn)
				
				m_FadeImage.color = m_FadeColor;
			}	// if(isWait)
		}
		
		#region Public Interface
		public void DisableObject()
		{
			// Clears the screen-off hold and hides the object without touching alpha.
			isScreenOff = false;
			gameObject.SetActive(false);
		}

		public void FadeIn(float waitTime = 0f, float fadeTime = 0f)
		{
			m_FadeType = FadeType.Fade_In;
			m_FadeColor.a = 1f;
			m_FadeImage.color = m_FadeColor;

			m_WaitTime = waitTime;
			// A fade time of zero or less falls back to the value captured in Start; before Start
			// the inspector's fade time is kept.
			if(fadeTime > 0f)
			{
				m_FadeTime = fadeTime;
			}
			else if(defaultFadeTime > 0f)
			{
				m_FadeTime = defaultFadeTime;
			}

			if(waitTime > 0f)
				isWait = true;
			else
				isWait = false;
			// The ratio is recomputed after the fade time is chosen. Example: fadeTime 1 makes
			// this fade take one second whatever the inspector value is.
			fadeRatio = 1f / m_FadeTime;
			currentTime = 0f;
			isScreenOff = false;
            // Reactivating lets Update run again after an earlier fade deactivated the object.
            gameObject.SetActive(true);
		}	// FadeIn

		public void FadeInOut(float waitTime = 0f, float fadeTime = 0f, float changeTime = 0f)
		{
			m_FadeType = FadeType.Fade_InOut;
			m_FadeColor.a = 1f;
			m_FadeImage.color = m_FadeColor;

			m_WaitTime = waitTime;
			if(fadeTime > 0f)
			{
				m_FadeTime = fadeTime;
			}
			else if(defaultFadeTime > 0f)
			{
				m_FadeTime = defaultFadeTime;
			}
			
			if(waitTime > 0f)
				isWait = true;
			else
				isWait = false;
			fadeRatio = 1f / m_FadeTime;
			mChangeTime = changeTime;
			currentTime = 0f;
			// Starting at alpha 1 in the fade-in phase means the screen clears, holds for
			// changeTime, then darkens again.
			isFadeIn = true;
			isFadeOut = false;
			isScreenOff = false;
            gameObject.SetActive(true);
		}	// FadeInOut

		public void FadeOut(float waitTime = 0f, float fadeTime = 0f)
		{
			m_FadeType = FadeType.Fade_Out;
			m_FadeColor.a = 0f;
			m_FadeImage.color = m_FadeColor;
			
			m_WaitTime = waitTime;
			if(fadeTime > 0f)
			{
				m_FadeTime = fadeTime;
			}
			else if(defaultFadeTime > 0f)
			{
				m_FadeTime = defaultFadeTime;
			}
			
			if(waitTime > 0f)
				isWait = true;
			else
				isWait = false;
			fadeRatio = 1f / m_FadeTime;
			currentTime = 0f;
			isScreenOff = false;
            gameObject.SetActive(true);
        }	// FadeOut

		public void FadeOutIn(float waitTime = 0f, float fadeTime = 0f, float changeTime = 0f)
		{
			m_FadeType = FadeType.Fade_OutIn;
			m_FadeColor.a = 0f;
			m_FadeImage.color = m_FadeColor;
			
			m_WaitTime = waitTime;

			if(fadeTime > 0f)
				m_FadeTime = fadeTime;
			else if(defaultFadeTime > 0f)
				m_FadeTime = defaultFadeTime;
				
			if(waitTime > 0f)
				isWait = true;
			else
				isWait = false;
			fadeRatio = 1f / m_FadeTime;
			mChangeTime = changeTime;
			currentTime = 0f;
			isFadeOut = true;
			isFadeIn = false;
			isScreenOff = false;
            gameObject.SetActive(true);
		}	// FadeOutIn
		
		public void ScreenOff()
		{
			// Fade_None together with isScreenOff stops Update from changing the alpha.
			m_FadeType = FadeType.Fade_None;
			m_FadeColor.a = 1f;
			m_FadeImage.color = m_FadeColor;
			isScreenOff = true;
            gameObject.SetActive(true);
        }	// ScreenOff

		public void ScreenOn()
		{
			isScreenOff = false;
            // Hides the overlay at whatever alpha it has; the fade type stays as it was.
            gameObject.SetActive(false);
        }	// ScreenOn
		#endregion
	}
}
