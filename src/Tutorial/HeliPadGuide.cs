/*
 * Points the drone toward a landing pad by playing one arrow of a FlightGuide at a time. Update
 * does nothing until SetFlight(true), and acts only while the TutorialManager has control at a
 * step above 3. If the manager's helipad-area flag is set, DecideArrow picks a direction from the
 * horizontal offset between drone and pad, rotates it into camera terms, and swaps arrows when the
 * choice changes; otherwise any shown arrow is stopped. SetDrone, SetFlightGuide and
 * SetHeliPadPosition must be called before flight is enabled, because those paths read the drone
 * transform and the guide.
 */
using UnityEngine;
namespace Tutorial
{
	public class HeliPadGuide : MonoBehaviour {
		Tutorial.TutorialManager mTutorialManager;
		Transform mDrone;
		Transform mMainCamera;
		FlightGuide m_Guide;
		
		/// <summary>
		/// mGuideType is the arrow picked this frame and mPrevGuideType is the one currently
		/// playing; comparing the two means PlayArrow and StopArrow are called only when the choice
		/// changes, not every frame.
		/// </summary>
		HeliPadGuideType mGuideType;
		HeliPadGuideType mPrevGuideType;
		
		Vector3 heliPadPos;
		
		bool isFlight;
		bool isAbsolute;
		
		float[] checkDistance = new float[6]; // UP DOWN FORWARD BACKWARD LEFT RIGHT 
		
		// Use this for initialization
		void Start () {
			// GameObject.Find matches by exact name and returns null when nothing matches, so
			// renaming either scene object makes these lines throw.
			mMainCamera = GameObject.Find("MainCamera").transform;
			mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<Tutorial.TutorialManager>();
	
			mGuideType = HeliPadGuideType.GUIDE_NONE;
			mPrevGuideType = HeliPadGuideType.GUIDE_NONE;
			
			
			isFlight = false;
		}
		
		// Update is called once per frame
		void Update () {
			
			// This flag is set only through SetFlight and starts false, so no arrow logic runs
			// before the first SetFlight(true).
			if(isFlight == false)
				return;
			
			// Guidance covers steps 4 and later; TutorialDrone applies its lever restrictions to
			// the steps below 4.
			if(mTutorialManager.TutorialControl == true && mTutorialManager.TutorialStep > 3)
			{
				if(mTutorialManager.CheckHeliPadArea == true)
					DecideArrow();
				else
				{
					// This check keeps DisableArrow from running every frame while the drone is
					// outside the area.
					if(mGuideType != HeliPadGuideType.GUIDE_NONE)
					{
						DisableArrow();
						mGuideType = HeliPadGuideType.GUIDE_NONE;
						// Resetting the previous type as well means that on re-entering the area,
						// the first chosen arrow differs from mPrevGuideType and is started again.
						mPrevGuideType = HeliPadGuideType.GUIDE_NONE;	
					}
				}
			}
		} // Update
		
		void CalculateDistance()
		{
			Vector3 dist = new Vector3(0,0,0);
			dist = heliPadPos - mDrone.position;
			
			Vector3 distAbs = new Vector3(0,0,0);
			distAbs.x = Mathf.Abs(dist.x);
			distAbs.y = Mathf.Abs(dist.y);
			distAbs.z = Mathf.Abs(dist.z);
		} // Calculate Distance
		
		/// <summary>
		/// Turns a world-axis arrow into a camera-relative one by camera yaw, in 90-degree sectors:
		/// with yaw 90, a pad in world front shows LEFT, and in the 135 to 225 sector front and
		/// back swap. Yaw above 315, below 45, or exactly 45, 135, 225 or 315 leaves the type
		/// unchanged, because every comparison is strict. DecideArrow calls it only with a
		/// horizontal type, so each final fallback branch handles RIGHT.
		/// </summary>
		void ChangeDirection()
		{
			if(mMainCamera.eulerAngles.y > 45.0f)
			{
				if(mMainCamera.eulerAngles.y < 135.0f)
				{
					mGuideType = (mGuideType == HeliPadGuideType.GUIDE_FRONT) ? HeliPadGuideType.GUIDE_LEFT :
								(mGuideType == HeliPadGuideType.GUIDE_BACK) ? HeliPadGuideType.GUIDE_RIGHT : 
								(mGuideType == HeliPadGuideType.GUIDE_LEFT) ? HeliPadGuideType.GUIDE_BACK : 
								HeliPadGuideType.GUIDE_FRONT ;
					return ;
				}
			}
			
			if(mMainCamera.eulerAngles.y > 135.0f)
			{
				if(mMainCamera.eulerAngles.y < 225.0f)
				{
					mGuideType = (mGuideType == HeliPadGuideType.GUIDE_FRONT) ? HeliPadGuideType.GUIDE_BACK :
								(mGuideType == HeliPadGuideType.GUIDE_BACK) ? HeliPadGuideType.GUIDE_FRONT : 
								(mGuideType == HeliPadGuideType.GUIDE_LEFT) ? HeliPadGuideType.GUIDE_RIGHT :
								HeliPadGuideType.GUIDE_LEFT ;	
					return;
				}
			}
			
			if(mMainCamera.eulerAngles.y > 225.0f)
			{
				if(mMainCamera.eulerAngles.y < 315.0f)
				{
					mGuideType = (mGuideType == HeliPadGuideType.GUIDE_FRONT) ? HeliPadGuideType.GUIDE_RIGHT :
								(mGuideType == HeliPadGuideType.GUIDE_BACK) ? HeliPadGuideType.GUIDE_LEFT : 
								(mGuideType == HeliPadGuideType.GUIDE_LEFT) ? HeliPadGuideType.GUIDE_FRONT : 
								HeliPadGuideType.GUIDE_BACK ;
					return ;	
				}
			}
		} // Change Direction
		
		/// <summary>
		/// Chooses which arrow stands for forward from the yaw sector, read from the camera's local
		/// yaw after SetAbsolute(true) and from the drone's yaw otherwise; yaw 100 falls in the
		/// under-135 sector and gives LEFT. The other three CheckArrow methods use the same sectors
		/// with their results rotated.
		/// </summary>
		void CheckArrowFront()
		{
			float fAngle = mMainCamera.localEulerAngles.y;
			
			if(isAbsolute == true)
			{
				mGuideType = (fAngle < 45.0f || fAngle > 315.0f) ? HeliPadGuideType.GUIDE_FRONT :
							(fAngle < 135.0f) ? HeliPadGuideType.GUIDE_LEFT :
							(fAngle < 225.0f) ? HeliPadGuideType.GUIDE_BACK : HeliPadGuideType.GUIDE_RIGHT;
			}
			else
			{
				mGuideType = (mDrone.eulerAngles.y < 45.0f || mDrone.eulerAngles.y > 315.0f) ? HeliPadGuideType.GUIDE_FRONT :
							(mDrone.eulerAngles.y < 135.0f) ? HeliPadGuideType.GUIDE_LEFT :
							(mDrone.eulerAngles.y < 225.0f) ? HeliPadGuideType.GUIDE_BACK : HeliPadGuideType.GUIDE_RIGHT;
			}
		}
		
		void CheckArrowBack()
		{
			float fAngle = mMainCamera.localEulerAngles.y;
			
			if(isAbsolute == true)
			{
				mGuideType = (fAngle < 45.0f || fAngle > 315.0f) ? HeliPadGuideType.GUIDE_BACK :
							(fAngle < 135.0f) ? HeliPadGuideType.GUIDE_RIGHT :
							(fAngle < 225.0f) ? HeliPadGuideType.GUIDE_FRONT : HeliPadGuideType.GUIDE_LEFT;
			}
			else
			{
				mGuideType = (mDrone.eulerAngles.y < 45.0f || mDrone.eulerAngles.y > 315.0f) ? HeliPadGuideType.GUIDE_BACK :
							(mDrone.eulerAngles.y < 135.0f) ? HeliPadGuideType.GUIDE_RIGHT :
							(mDrone.eulerAngles.y < 225.0f) ? HeliPadGuideType.GUIDE_FRONT : HeliPadGuideType.GUIDE_LEFT;	
			}
		}
		
		void CheckArrowLeft()
		{
			float fAngle = mMainCamera.localEulerAngles.y;
			
			if(isAbsolute == true)
			{
				mGuideType = (fAngle < 45.0f || fAngle > 315.0f) ? HeliPadGuideType.GUIDE_LEFT :
							(fAngle < 135.0f) ? HeliPadGuideType.GUIDE_BACK : 
							(fAngle < 225.0f) ? HeliPadGuideType.GUIDE_RIGHT : HeliPadGuideType.GUIDE_FRONT;
			}
			else
			{
				mGuideType = (mDrone.eulerAngles.y < 45.0f || mDrone.eulerAngles.y > 315.0f) ? HeliPadGuideType.GUIDE_LEFT :
							(mDrone.eulerAngles.y < 135.0f) ? HeliPadGuideType.GUIDE_BACK :
							(mDrone.eulerAngles.y < 225.0f) ? HeliPadGuideType.GUIDE_RIGHT : HeliPadGuideType.GUIDE_FRONT;	
			}
				
		}
		
		void CheckArrowRight()
		{
			float fAngle = mMainCamera.localEulerAngles.y;
			
			if(isAbsolute == true)
			{
				mGuideType = (fAngle < 45.0f || fAngle > 315.0f) ? HeliPadGuideType.GUIDE_RIGHT :
							(fAngle < 135.0f) ? HeliPadGuideType.GUIDE_FRONT : 
							(fAngle < 225.0f) ? HeliPadGuideType.GUIDE_LEFT : HeliPadGuideType.GUIDE_BACK;
			}
			else
			{
			mGuideType = (mDrone.eulerAngles.y < 45.0f || mDrone.eulerAngles.y > 315.0f) ? HeliPadGuideType.GUIDE_RIGHT :
						(mDrone.eulerAngles.y < 135.0f) ? HeliPadGuideType.GUIDE_FRONT :
						(mDrone.eulerAngles.y < 225.0f) ? HeliPadGuideType.GUIDE_LEFT : HeliPadGuideType.GUIDE_BACK;	
			}
			
		}
		
		void DecideArrow()
		{
			// Height is ignored; only the X and Z gaps decide the arrow. For a pad at (2,0,1) and
			// the drone at the origin, |x| 2 beats |z| 1 with positive x, giving RIGHT, which
			// ChangeDirection then rotates. Equal gaps take the X branch.
			Vector3 Dist = heliPadPos - mDrone.position;
			Vector3 distAbs = new Vector3(0,0,0);
			distAbs.x = Mathf.Abs(Dist.x);
			distAbs.y = Mathf.Abs(Dist.y);
			distAbs.z = Mathf.Abs(Dist.z);

			// Within 0.3 on both horizontal axes the drone is over the pad, so DOWN is shown and
			// no camera rotation is applied.
			if(distAbs.x < 0.3f && distAbs.z < 0.3f)
				mGuideType = HeliPadGuideType.GUIDE_DOWN;
			else
			{
				if(distAbs.z > distAbs.x)
				{
					if(Dist.z < 0)
						mGuideType = HeliPadGuideType.GUIDE_BACK;
					else
						mGuideType = HeliPadGuideType.GUIDE_FRONT;
				}
				else
				{
					if(Dist.x < 0)
						mGuideType = HeliPadGuideType.GUIDE_LEFT;
					else
						mGuideType = HeliPadGuideType.GUIDE_RIGHT;
				}
				
				ChangeDirection();
			}
			
			// SetGuide has no case for GUIDE_NONE, so stopping the previous type on the first
			// change does nothing.
			if(mPrevGuideType != mGuideType)
			{
				SetGuide(mPrevGuideType, false);
				SetGuide(mGuideType, true);
				mPrevGuideType = mGuideType;	
			}
		} // DecideArrow
		
		void DisableArrow()
		{
			m_Guide.StopArrow(m_Guide.arrowUP);
			m_Guide.StopArrow(m_Guide.arrowDown);
			m_Guide.StopArrow(m_Guide.arrowFront);
			m_Guide.StopArrow(m_Guide.arrowBack);
			m_Guide.StopArrow(m_Guide.arrowLeft);
			m_Guide.StopArrow(m_Guide.arrowRight);
		} // Disable Arrow
		
		public void InitGuide()
		{
			// Clearing the manager's area flag sends the next Update to the branch that leaves
			// arrows off. mPrevGuideType is the one stopped because it names the arrow actually
			// playing.
			mTutorialManager.CheckHeliPadArea = false;
				
			if(mGuideType != HeliPadGuideType.GUIDE_NONE)
			{
				SetGuide(mPrevGuideType, false);
				
				mGuideType = HeliPadGuideType.GUIDE_NONE;
				mPrevGuideType = HeliPadGuideType.GUIDE_NONE;
			}
		} // InitGuide
		
		/// <summary>
		/// Only the CheckArrow methods read this flag; it switches their yaw source between camera
		/// and drone.
		/// </summary>
		public void SetAbsolute(bool isAbs)
		{
			isAbsolute = isAbs;
		} // SetAbsolute
	
		public void SetDrone(Transform trDrone)
		{
			mDrone = trDrone;
		} // DroneTransform
	
		public void SetFlightGuide(FlightGuide guide)
		{
			m_Guide = guide;
		} // Set Flight Guide
	
		public void SetFlight(bool isEnable)
		{
			isFlight = isEnable;
		} // on/off flight
	
		/// <summary>
		/// Maps a guide type to its arrow and plays or stops it; GUIDE_NONE and any other unlisted
		/// value fall through the switch untouched.
		/// </summary>
		private void SetGuide(HeliPadGuideType nType, bool isEnable)
		{
			switch(nType)
			{
			case HeliPadGuideType.GUIDE_UP:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowUP);
				else
					m_Guide.StopArrow(m_Guide.arrowUP);
				break;
			case HeliPadGuideType.GUIDE_DOWN:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowDown);
				else
					m_Guide.StopArrow(m_Guide.arrowDown);
				break;
			case HeliPadGuideType.GUIDE_FRONT:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowFront);
				else
					m_Guide.StopArrow(m_Guide.arrowFront);
				break;
			case HeliPadGuideType.GUIDE_BACK:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowBack);
				else
					m_Guide.StopArrow(m_Guide.arrowBack);
				break;
			case HeliPadGuideType.GUIDE_LEFT:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowLeft);
				else
					m_Guide.StopArrow(m_Guide.arrowLeft);
				break;
			case HeliPadGuideType.GUIDE_RIGHT:
				if(isEnable == true)
					m_Guide.PlayArrow(m_Guide.arrowRight);
				else
					m_Guide.StopArrow(m_Guide.arrowRight);
				break;
			}
		} // SetGuide
		
		/// <summary>
		/// The index into checkDistance selects the arrow: 0 and 1 give UP and DOWN directly, while
		/// 2 to 5 go through the CheckArrow methods, which re-express the horizontal choice by yaw.
		/// </summary>
		private void SetArrowType()
		{
			float index = 0.0f;
			float distMax = checkDistance[0];
			
			if(checkDistance[0] == 0.0f)
			{
				for(int i = 1; i < 6; i++)
				{
					if(checkDistance[i] > distMax)
					{
						index = i;
						distMax = checkDistance[i];
					}
				}
			}
			
			if(index == 0.0f)
					mGuideType = HeliPadGuideType.GUIDE_UP;
			else if(index == 1.0f)
					mGuideType = HeliPadGuideType.GUIDE_DOWN;
			else if(index == 2.0f)
					CheckArrowFront();
			else if(index == 3.0f)
					CheckArrowBack();
			else if(index == 4.0f)
					CheckArrowLeft();
			else
					CheckArrowRight();
		} // SetArrowType
		
		public void SetHeliPadPosition(Vector3 tVec)
		{
			heliPadPos = tVec;
		} // HeliPad Position
	
	
	}
}
