/*
 * Tutorial flight control built on FlightControl. Move does nothing until Takeoff sets isFlight.
 * For 0.5 seconds it then forces a climb, and during landing it forces a descent until a short
 * downward ray hits something, which shuts down the engine and blur. Input passes through a
 * rescaled dead zone, then the TutorialManager's current step can zero axes so only the practised
 * control works.
 */
using UnityEngine;
using Tutorial;

namespace Control
{
	public class TutorialFlightControl : FlightControl
	{
		/// <summary>
		/// Found by object name in Awake. Move reads its control flag and step numbers.
		/// </summary>
		TutorialManager mTutorialManager;

		/// <summary>
		/// Set each Move call, then possibly overwritten by ProccesTutorialControlStepOne before
		/// use.
		/// </summary>
		float throttleVelocity;
		float yawVelocity;
		float rollVelocity;
		float pitchVelocity;
		bool isFlight;
		bool isTakeoff;
		bool isLanding;
		#region Public Property
		public bool IsFlight
		{
			get
			{
				return isFlight;
			}
		}
		#endregion

		#region unity function
		/// <summary>
		/// Creates only the engine AudioSource; there is no boost sound here.
		/// </summary>
		void Awake()
		{
			mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();
			for (int i = 0; i < m_Prop.Length; i++)
			{
				mPropTransform[i] = m_Prop[i].transform;
			}

			mEngineSound = SetUpEngineAudioSource(m_EngineClip[0], 0f, 0f, true);
			mMaxSpeed = m_MaxSpeed;
		}
		#endregion

		#region private function
		void DisablePropellerBlur()
		{
			for (int i = 0; i < m_PropBlur.Length; i++)
			{
				m_PropBlur[i].GetComponent<MeshRenderer>().enabled = false;
			}
		}

		void DisableTakeoff()
		{
			isTakeoff = false;
		}

		void EnablePropellerBlur()
		{
			for (int i = 0; i < m_PropBlur.Length; i++)
			{
				m_PropBlur[i].GetComponent<MeshRenderer>().enabled = true;
			}
		}

		public void EngineSoundPause()
		{
			isPlayEngineVolume = false;
			mEngineSound.volume = 0f;
		}

		public void EngineSoundUnPause()
		{
			isPlayEngineVolume = true;
		}

		public void Landing()
		{
			isLanding = true;
		}

		/// <summary>
		/// The first argument is named yaw here. Takeoff takes priority over landing when both
		/// flags are set.
		/// </summary>
		public override void Move(float yaw, float throttle, float roll, float pitch)
		{
			if(!isFlight)
			{
				return;
			}

			if(isTakeoff)
			{
				throttle = 55;
				roll = yaw = pitch = 0f;
			}
			else if(isLanding)
			{
				throttle = -45;
				float dist = 0.05f;
				RaycastHit hit;
				// The ray reaches only 0.05 units below the body, so landing ends just at
				// touchdown.
				bool isHit = Physics.Raycast(m_Body.position, -m_Body.up, out hit, dist);
				if(isHit)
				{
					isLanding = false;
					isFlight = false;
					isPlayEngineVolume = false;
					mEngineSound.volume = 0;
					mEngineSound.pitch = 1;
					mEngineSound.Stop();
					DisablePropellerBlur();
					return;
				}
			}

			// Dead zone with rescaling. With a zone of 0.2, 0.5 becomes 0.3 and -0.5 becomes -0.3.
			// The forced takeoff and landing throttles are shifted the same way.
			yaw = yaw < m_InputDeadzoneX && yaw > -m_InputDeadzoneX ? 0f : (yaw > 0f ? yaw - m_InputDeadzoneX :  yaw - (-m_InputDeadzoneX));
			throttle = throttle < m_InputDeadzoneY && throttle > -m_InputDeadzoneY ? 0f : (throttle > 0f ? throttle - m_InputDeadzoneY :  throttle - (-m_InputDeadzoneY));
			roll = roll < m_InputDeadzoneX && roll > -m_InputDeadzoneX ? 0f : (roll > 0f ? roll - m_InputDeadzoneX :  roll - (-m_InputDeadzoneX));
			pitch = pitch < m_InputDeadzoneY && pitch > -m_InputDeadzoneY ? 0f : (pitch > 0f ? pitch - m_InputDeadzoneY :  pitch - (-m_InputDeadzoneY));

			throttleVelocity = m_DefaultThrottle + throttle * m_ThrottleSpeed;
			yawVelocity = yaw * m_YawSpeed;
			rollVelocity = roll * m_RollSpeed;
			pitchVelocity = pitch * m_PitchSpeed;
			// Restrictions apply only while tutorial control is on and the step is below 4.
			if(mTutorialManager.TutorialControl && mTutorialManager.TutorialStep < 4)
			{
				ProccesTutorialControlStepOne();
			}

			float propBlurPro = 0.5f + (CurrentSpeed * 0.00083f);
			for (int i = 0; i < 4; i++)
			{
				m_PropBlur[i].Rotate(Vector3.up, m_PropBlurMaxRpm * propBlurPro * Time.deltaTime * m_RpmToDps);
				if(i == 2 || i == 3)
				{
					mPropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * -propBlurPro * Time.deltaTime * m_RpmToDps);
				}
				else
				{
					mPropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * propBlurPro * Time.deltaTime * m_RpmToDps);
				}
			}

			if(yawVelocity != 0)
			{
				m_Body.Rotate(Vector3.up * yawVelocity, Space.World);
			}

			Vector3 vec = m_Body.eulerAngles;
			vec.x = pitchVelocity * m_Tilt;
			vec.z = -rollVelocity * m_Tilt;
			if(vec.x > m_TiltMax)
			{
				vec.x = m_TiltMax;
			}
			else if(vec.x < -m_TiltMax)
			{
				vec.x = -m_TiltMax;
			}
			if(vec.z > m_TiltMax)
			{
				vec.z = m_TiltMax;
			}
			else if(vec.z < -m_TiltMax)
			{
				vec.z = -m_TiltMax;
			}
			m_Body.rotation = Quaternion.Slerp(m_Body.rotation, Quaternion.Euler(vec), Time.deltaTime * m_SmoothRotateTime);

			// Same compensation as in the main controller: descending adds speed times the up
			// gain.
			float lowHightYder = m_Body.position.y < lastBodyHeight ? m_BodyRigidbody.velocity.magnitude * m_ThrottleUpGain : m_BodyRigidbody.velocity.magnitude * m_ThrottleDownGain;
			Vector3 relativeForce = new Vector3(0, 0, 0);
			relativeForce.x = rollVelocity;
			relativeForce.y = throttleVelocity + lowHightYder;
			relativeForce.z = pitchVelocity;
			m_BodyRigidbody.AddRelativeForce(relativeForce, ForceMode.Acceleration);
			Vector3 bodyPos = m_BodyRigidbody.position;
			bodyPos.y = Mathf.Clamp(bodyPos.y, m_MinHeight, m_MaxHeight);
			m_BodyRigidbody.position = bodyPos;
			lastBodyHeight = m_Body.position.y;

			if(isPlayEngineVolume)
			{
				mEngineSound.pitch = m_EnginePitch * CurrentSpeed * m_PitchMultiplier + m_DefaultEnginePitch;
				mEngineSound.volume = m_EngineFade * CurrentSpeed * m_PitchMultiplier + m_DefaultVolume;
			}
		}

		/// <summary>
		/// Any collision locks rotation briefly, with no tag or speed check and no drag change.
		/// </summary>
		private void OnCollisionEnter(Collision other)
		{
			if(!isChangeDrag)
			{
				isChangeDrag = true;
				m_BodyRigidbody.freezeRotation = true;
				Invoke("ResetDrag", 0.1f);
			}
		}

		private void OnCollisionExit(Collision other)
		{
			isChangeDrag = false;
			m_BodyRigidbody.freezeRotation = false;
		}

		/// <summary>
		/// Steps in the first group allow only throttle. Steps 2, 9, 14 and 16 allow only pitch,
		/// and 3 and 8 only roll, both with the default throttle. Step 15 allows only yaw. Unlisted
		/// steps leave all input.
		/// </summary>
		void ProccesTutorialControlStepOne()
		{
			switch(mTutorialManager.TutorialDetailedStep)
			{
				case 1:
				case 4:
				case 5:
				case 6:
				case 7:
				case 10:
				case 11:
				case 13:
				case 17:
					rollVelocity = 0f;
					pitchVelocity = 0f;
					yawVelocity = 0f;
					break;
				case 2:
				case 9:
				case 14:
				case 16:
					rollVelocity = 0f;
					yawVelocity = 0f;
					throttleVelocity = m_DefaultThrottle;
					break;
				case 3:
				case 8:
					pitchVelocity = 0f;
					yawVelocity = 0f;
					throttleVelocity = m_DefaultThrottle;
					break;
				case 15:
					rollVelocity = 0f;
					pitchVelocity = 0f;
					throttleVelocity = m_DefaultThrottle;
					break;
			}
		}

		void ResetDrag()
		{
			isChangeDrag = false;
			m_BodyRigidbody.freezeRotation = false;
		}
		#endregion

		#region Public function
		/// <summary>
		/// Starts flight with a forced climb. DisableTakeoff ends that climb after 0.5 seconds.
		/// </summary>
		public void Takeoff()
		{
			isTakeoff = true;
			isFlight = true;
			isLanding = false;
			isPlayEngineVolume = true;
			EnablePropellerBlur();
			mEngineSound.Play();
			Invoke("DisableTakeoff", 0.5f);
		}
		#endregion
	}
}
