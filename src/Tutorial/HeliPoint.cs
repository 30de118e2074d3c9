/*
 * Reports drone contact with this collider to TutorialMain.DroneLanding, passing true on collision
 * enter and false on exit. In a test scene, the main component is found at once by its name with
 * "(Clone)" removed. Otherwise WaitLoading is started, and LinkObject later finds the component by
 * its full name and increments the global link count.
 */
using UnityEngine;

namespace Tutorial
{
	public class HeliPoint : SceneWithAsset {
		private TutorialMain mMainComponent;
		
		[SerializeField]
		private string m_MainComponentName;
		
		private bool isTest;
		
		// Use this for initialization
		void Awake ()
		{
			isTest = GameObject.Find("Test Scene").GetComponent<TestScene>().m_Test;
			
			if(isTest)
			{
				mMainComponent = GameObject.Find(m_MainComponentName.Replace("(Clone)", string.Empty)).GetComponent<TutorialMain>();
			}
			else 
			{
				
				StartCoroutine(WaitLoading(true));
			}
			
		}
		protected override void LinkObject ()
		{
			mMainComponent = GameObject.Find(m_MainComponentName).GetComponent<TutorialMain>();
			Global.GlobalInstance.Instance.CurrentLinkObjectCount++;
		}
		
		void OnCollisionEnter(Collision collision)
		{
			mMainComponent.DroneLanding(true);
		}
		
		void OnCollisionExit(Collision collision)
		{
			mMainComponent.DroneLanding(false);
		}
	}
}//namespace
