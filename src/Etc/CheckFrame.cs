/*
 * Shows a smoothed frame time and frame rate on the Text attached to this object, and copies the
 * same reading to a second Text whenever the rate falls below 60.
 */
using UnityEngine;

namespace Etc
{
	public class CheckFrame : MonoBehaviour 
	{
		#region Private Variables
		[SerializeField]
		private UnityEngine.UI.Text m_TextMinFrame;

        private UnityEngine.UI.Text m_TextFrame;
        private float deltaTime;
		private float mSec;
		private float fps;

        #endregion Private Variables

		// Use this for initialization
		void Start () 
		{
			m_TextFrame = GetComponent<UnityEngine.UI.Text>();
			deltaTime = 0.0f;
			mSec = 0.0f;
			fps = 0.0f;
		}
	
		// Update is called once per frame
		void Update () 
		{
			// Each frame moves the average a tenth of the way toward the new frame time. With
			// steady 0.02 s frames it settles near 20.0 ms (50 fps). The first frames read high
			// because the average starts at 0.
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
			mSec = deltaTime * 1000.0f;
			fps = 1.0f / deltaTime;
			m_TextFrame.text = string.Format("{0:0.0} ms ({1:0.} fps)", mSec, fps);
			
			if (fps < 60.0f && m_TextMinFrame != null)
			{
				m_TextMinFrame.text = string.Format("{0:0.0} ms ({1:0.} fps)", mSec, fps);
			}
		}
	}
}
