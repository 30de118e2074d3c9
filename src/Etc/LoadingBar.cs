/*
 * Animates a radial loading bar and a pointer transform that follows the fill edge. The bar fills
 * by 0.01 per frame, pauses half a second, then empties in the opposite direction, so one sweep
 * takes about 100 frames. Separately, a text image steps through the configured fill amounts every
 * 0.2 s and restarts after a one-second pause. The two animations share no state.
 */
using UnityEngine;

namespace Etc
{
	public class LoadingBar : MonoBehaviour 
	{
		#region Inspector Plied Variables
		[SerializeField]
		private UnityEngine.UI.Image	m_LoadingBar;
		[SerializeField]
		private Transform		m_LoadingBarPoint;
		[SerializeField]
		private UnityEngine.UI.Image	m_LoadingText;
		[SerializeField]
		private float[]			m_TextFillAmount;
		#endregion //Inspector-Plied Variables
		
		#region Private Variables

		Vector3					pointAngle;

		float					waitTime;
		float					textFillWaitTime;
		float					textFillDeltaTime;
		int					textFillCount;

		bool					isWait;
		bool					isTextFillWait;
		#endregion //Private Variables

		// Use this for initialization
		void Start () 
		{
			m_LoadingBar.fillAmount = 0.0f;
			m_LoadingBarPoint.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );

			pointAngle = new Vector3(0.0f, 0.0f, 0.0f);

			isWait = false;
			waitTime = 0.0f;
		}
	
		// Update is called once per frame
		void Update () 
		{
			if( isWait == false )
			{
				// rotate to clockwise
				if( m_LoadingBar.fillClockwise == true )
				{
					if( m_LoadingBar.fillAmount < 1.0f )
					{
						m_LoadingBar.fillAmount += 0.01f;
						// The pointer angle runs opposite to the fill. At fillAmount 0.25 it sits
						// at 270 degrees, and it reaches 0 when the bar is full.
						float angle = 360.0f - (m_LoadingBar.fillAmount * 360.0f);
						pointAngle.z = angle;
						m_LoadingBarPoint.localEulerAngles = pointAngle;
					}
					else
					{
						isWait = true;
						waitTime = 0.0f;
						// Flipping fillClockwise reverses the image's fill direction. It also
						// sends the next pass after the wait into the emptying branch.
						m_LoadingBar.fillClockwise = !m_LoadingBar.fillClockwise;
					}
				}
				// rotate to anticlockwise
				else
				{
					if( m_LoadingBar.fillAmount > 0.0f )
					{
						m_LoadingBar.fillAmount -= 0.01f;
						float angle = m_LoadingBar.fillAmount * 360.0f;
						pointAngle.z = angle;
						m_LoadingBarPoint.localEulerAngles = pointAngle;
					}
					else
					{
						isWait = true;
						waitTime = 0.0f;
						m_LoadingBar.fillClockwise = !m_LoadingBar.fillClockwise;
					}
				}
			}
			else
			{
				waitTime += Time.deltaTime;

				if( waitTime > 0.5f )
				{
					isWait = false;
					waitTime = 0.0f;
				}
			}


			// Animate Text
			if( m_TextFillAmount.Length > 0 )
			{
				if( isTextFillWait == true )
				{
					textFillWaitTime += Time.deltaTime;

					if( textFillWaitTime > 1.0f )
					{
						isTextFillWait = false;
						textFillWaitTime = 0.0f;
						textFillCount = 0;
						m_LoadingText.fillAmount = 0.0f;
					}
				}
				else
				{
					textFillDeltaTime += Time.deltaTime;

					if( textFillDeltaTime > 0.2f )
					{
						textFillDeltaTime = 0.0f;
						// The count indexes the array before it is advanced. Once it reaches the
						// length the wait branch runs instead, and only that branch resets the
						// count to 0 and clears the text fill.
						m_LoadingText.fillAmount = m_TextFillAmount[ textFillCount ];
						++textFillCount;

						if( textFillCount >= m_TextFillAmount.Length )
						{
							isTextFillWait = true;
							textFillWaitTime = 0.0f;
						}
					}
				}
			}
		}
	}
}
