/*
 * Flies a rigidbody aircraft. Each Move call turns throttle, yaw, roll and pitch input into a body
 * rotation, a local-frame acceleration, propeller spin, engine audio and nitro effects. Awake
 * caches the propeller transforms and creates the two AudioSources, and Start silences the engine
 * until PlayEngineSound runs. LinkObject finds the nitro objects by name, and Move needs them once
 * nitro has been used. Nitro state is shared: FillNitro fills a 0..1 gauge, NitroOn and NitroOff
 * flip the flag, and Move drains the gauge and ramps the nitro speed and screen particles. Move
 * returns early while isInitScene is set, which InitScene clears.
 */
using UnityEngine;

namespace Control
{
	public class FlightController : SceneWithAsset
	{
		#region Const/Readonly
		#endregion

		#region Public field
		[Header("UI")]
		[SerializeField]
		string m_RootNitroEffectName;

		[SerializeField]
		string[] m_NitroEffectName;

		[SerializeField]
		string m_NitroScreenParticleName;
		/// <summary>
		/// LinkObject fills these two slots from m_NitroEffectName. Slot 1 is hidden as soon as
		/// nitro ends, while slot 0 stays visible until Move has decayed the nitro speed to zero.
		/// </summary>
		GameObject[] mNitroEffect = new GameObject[2];
		ParticleSystem mNitroScreenParticle;

		[Header("This")]
		[SerializeField]
		Transform m_Body;

		[SerializeField]
		Rigidbody m_BodyRigidbody;

		[SerializeField]
		GameObject[] m_Prop;

		[SerializeField]
		Transform[] m_PropBlur;

		[SerializeField]
		TrailRenderer[] m_WingLine;

		[SerializeField]
		AudioClip[] m_EngineClip;

		[SerializeField]
		Vector3 m_DefaultPosition;

		[SerializeField]
		Vector3 m_DefaultEulerAngle;

		[SerializeField]
		float m_MaxSpeed;

		[SerializeField]
		float m_ThrottleSpeed;

		[SerializeField]
		float m_YawSpeed;

		[SerializeField]
		float m_RollSpeed;

		[SerializeField]
		float m_RollReacionForce = 1f;

		[SerializeField]
		float m_PitchSpeed;

		[SerializeField]
		float m_PitchSlowDownAmount;

		[SerializeField]
		float rigidbodyDrag;

		[SerializeField]
		float m_TiltMax;

		[SerializeField]
		float m_Tilt;

		[SerializeField]
		float m_SmoothRotateTime;

		[SerializeField]
		float m_ThrottleUpGain;

		[SerializeField]
		float m_ThrottleDownGain;

		[SerializeField]
		float m_MinHeight;

		[SerializeField]
		float m_MaxHeight;

		[SerializeField]
		float m_NitroTopSpeed = 100f;

		[SerializeField]
		float m_NitroTimeRatio = 0.2f;

		[SerializeField]
		float m_EngineFade;

		[SerializeField]
		float m_EnginePitch;

		[SerializeField]
		float m_DefaultEnginePitch;

		[SerializeField]
		float m_PropMaxRpm = 200f;

		[SerializeField]
		float m_RpmToDps = 60f;

		[SerializeField]
		float m_PropBlurMaxRpm = 100f;

		[SerializeField]
		float maxNitroAccel = 60f;

		[SerializeField]
		float nitroAccel = 3f;
		#endregion

		#region Private field
		/// <summary>
		/// Move spins four propellers and turns indices 2 and 3 the opposite way.
		/// </summary>
		Transform[] m_PropTransform = new Transform[4];
		Transform m_CameraTransform;
		Vector3 relativeForce;
		Vector3 lastVelocity;
		Vector3 shakeVelocity;
		Vector3 prevShakeVelocity;
		Vector3 bodyEulerAngle;
		AudioSource m_EngineSound;
		AudioSource m_BoostSound;
		/// <summary>
		/// Move adds this baseline to every throttle value, so zero input still gives 30 units of
		/// upward acceleration.
		/// </summary>
		const float defaultThrottle = 30f;
		const float takeoffThrottle = 60f;
		float maxRolloffDistance = 500f;
		float dopplerLevel = 1f;
		float throttleVelocity;
		float yawVelocity;
		float rollVelocity;
		float pitchVelocity;
		float throttleForce;
		float yawForce;
		float rollForce;
		float pitchForce;
		float cosValue;
		float sinValue;
		float pitchRotate;
		float rollRotate;
		float addPitchAngle;
		float addRollAngle;
		float startReactionTime;
		float slowDownSpeed;
		[SerializeField]
		float mMaxSpeed;
		float lastBodyHeight;
		/// <summary>
		/// Gauge in 0..1. Move drains it at m_NitroTimeRatio per second, so with the default 0.2 a
		/// full gauge lasts 5 seconds.
		/// </summary>
		float nitroAmount;
		/// <summary>
		/// Seconds since NitroOn, capped at 1. NitroOn and NitroOff reset it to 0.
		/// </summary>
		float nitroTime;
		[SerializeField]
		float currentNitroSpeed;
		int reactionState;
		bool isChangeDrag;
		bool isLockRotate;
		bool isApplySlowDownSpeed;
		bool isNitroOn;
		bool isEngineVolume;
		bool isNitroSlowDown;
		#endregion

		#region Static field	
		#endregion

		#region Delegate
		#endregion

		#region Public property
		public float CurrentSpeed
		{
			get
			{
				// Projects velocity onto the nose direction and converts m/s to km/h. Taking the
				// absolute value makes backward motion count as speed too, so 10 m/s either way
				// gives 36.
				float fv = Vector3.Dot(m_BodyRigidbody.velocity, m_Body.forward) * 3.6f;
				return (fv < 0 ? -fv : fv);
			}
		}

		public float NitroGauge
		{
			get
			{
				return nitroAmount;
			}
		}

		public float NitroTime
		{
			get
			{
				return nitroTime;
			}
		}

		public bool UseGravity
		{
			get
			{
				return m_BodyRigidbody.useGravity;
			}
			set
			{
				m_BodyRigidbody.useGravity = value;
			}
		}

		public bool Kinematic
		{
			get
			{
				return m_BodyRigidbody.isKinematic;
			}
			set
			{
				m_BodyRigidbody.isKinematic = value;
			}
		}

		public bool OnNitro
		{
			get
			{
				return isNitroOn;
			}
		}
		#endregion
		#region Private Property
		#endregion

		#region Unity function
		private void Awake()
		{
			Debug.Log("1.Awake - FlightController");
			for (int i = 0; i < m_Prop.Length; i++)
			{
				m_PropTransform[i] = m_Prop[i].transform;
			}

			// Slot 0 is the looping engine clip, starting silent at pitch 0. Slot 1 is the
			// one-shot boost clip at full volume.
			m_EngineSound = SetUpEngineAudioSource(m_EngineClip[0], 0f, 0f, true);
			m_BoostSound = SetUpEngineAudioSource(m_EngineClip[1], 1f, 1f, false);
			StartCoroutine(WaitLoading(true));
		}

		private void Start()
		{
			mMaxSpeed = m_MaxSpeed;
			// Only the engine source gets doppler back. Its volume stays 0 until PlayEngineSound
			// lets Move drive it.
			m_EngineSound.dopplerLevel = dopplerLevel;
			m_EngineSound.volume = 0f;
		}

		protected override void InitScene()
		{
			isInitScene = false;
		}

		protected override void LinkObject()
		{
			// The root is searched across the whole scene. Both nitro effects and the screen
			// particle must sit under it.
			Transform rootNitro = GameObject.Find(m_RootNitroEffectName).transform;
			for (int i = 0; i < mNitroEffect.Length; i++)
			{
				mNitroEffect[i] = FindChild(rootNitro, rootNitro.childCount, m_NitroEffectName[i]).gameObject;
			}

			mNitroScreenParticle = FindChild(rootNitro, rootNitro.childCount, m_NitroScreenParticleName).GetComponent<ParticleSystem>();
			Global.GlobalInstance.Instance.CurrentLinkObjectCount++;
		}
		#endregion

		#region Flight data output functions

		// A function that can be called from outside to control the plane
		public void Move(float throttle, float yaw, float roll, float pitch)
		{
			if(isInitScene)
			{
				return;
			}

			// Dead zone without rescaling: 0.4 becomes 0, while 0.6 passes through unchanged.
			roll = (roll < 0.5f && roll > -0.5f) ? 0f : roll;
			pitch = (pitch < 0.5f && pitch > -0.5f) ? 0f : pitch;
			throttleVelocity = defaultThrottle + throttle * m_ThrottleSpeed;
			yawVelocity = yaw * m_YawSpeed;
			// Turning while pitching adds roll. For example, yaw 1 and pitch 1 with the default
			// force of 1 add 1 to the roll velocity.
			rollVelocity = (roll * m_RollSpeed) + (yaw*pitch*m_RollReacionForce);
			// Pitch authority falls by m_PitchSlowDownAmount per km/h, and nitro adds it back. For
			// example, a speed of 20 with a slowdown of 0.1 at 100 km/h and no nitro gives 10.
			pitchVelocity = pitch * (m_PitchSpeed - (CurrentSpeed * m_PitchSlowDownAmount) + currentNitroSpeed);
			// After a guardrail hit, roll stays suppressed until speed drops below 5 km/h.
			// Otherwise, idle input raises drag so the craft settles, and any input lowers it.
			if(isChangeDrag)
			{
				rollVelocity = 0f;
				if(CurrentSpeed < 5f)
				{
					isChangeDrag = false;
				}
			}
			else if(throttle == 0 && yaw == 0 && roll == 0 && pitch == 0)
			{
				m_BodyRigidbody.drag = 1f;
				m_BodyRigidbody.angularDrag = 1f;
			}
			else
			{
				m_BodyRigidbody.drag = 0.3f;
				m_BodyRigidbody.angularDrag = 0.1f;
			}

			// The factor is 0.5 at rest and rises 0.00083 per km/h, reaching about 1.0 at 600
			// km/h. Degrees per frame are the rpm times the factor, deltaTime and m_RpmToDps.
			float propBlurPro = 0.5f + (CurrentSpeed * 0.00083f);
			for (int i = 0; i < 4; i++)
			{
				m_PropBlur[i].Rotate(Vector3.up, m_PropBlurMaxRpm * propBlurPro * Time.deltaTime * m_RpmToDps);
				if(i == 2 || i == 3)
				{
					m_PropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * -propBlurPro * Time.deltaTime * m_RpmToDps);
				}
				else
				{
					m_PropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * propBlurPro * Time.deltaTime * m_RpmToDps);
				}
			}

			// Yaw is applied in world space, so it changes heading no matter how the body is
			// tilted.
			if(yawVelocity != 0 && !isLockRotate)
			{
				m_Body.Rotate(Vector3.up * yawVelocity, Space.World);
			}
			// Pitch and roll angles are rebuilt from the current velocities rather than
			// accumulated, so releasing input eases the body back to level. Yaw is kept from the
			// current orientation.
			bodyEulerAngle = m_Body.eulerAngles;
			bodyEulerAngle.x = pitchVelocity * m_Tilt;
			bodyEulerAngle.z = -rollVelocity * m_Tilt;
			if(bodyEulerAngle.x > m_TiltMax)
			{
				bodyEulerAngle.x = m_TiltMax;
			}
			else if(bodyEulerAngle.x < -m_TiltMax)
			{
				bodyEulerAngle.x = -m_TiltMax;
			}
			if(bodyEulerAngle.z > m_TiltMax)
			{
				bodyEulerAngle.z = m_TiltMax;
			}
			else if(bodyEulerAngle.z < -m_TiltMax)
			{
				bodyEulerAngle.z = -m_TiltMax;
			}
			// The Slerp fraction depends on frame time, so the easing is partial each frame rather
			// than a fixed duration.
			m_Body.rotation = Quaternion.Slerp(m_Body.rotation, Quaternion.Euler(bodyEulerAngle), Time.deltaTime * m_SmoothRotateTime);

			// A height below the last call's height means the craft is descending. In that case
			// speed times m_ThrottleUpGain is added to lift, and climbing or level flight uses
			// m_ThrottleDownGain.
			float currentUpAmount = lastBodyHeight > m_Body.position.y ? m_BodyRigidbody.velocity.magnitude * m_ThrottleUpGain : m_BodyRigidbody.velocity.magnitude * m_ThrottleDownGain;
			relativeForce.x = rollVelocity;
			relativeForce.y = throttleVelocity + currentUpAmount;
			relativeForce.z = pitchVelocity;
			// The force is in body space and ignores mass: x is sideways from roll, y is lift, and
			// z is forward from pitch.
			m_BodyRigidbody.AddRelativeForce(relativeForce, ForceMode.Acceleration);
			Vector3 bodyPos = m_BodyRigidbody.position;
			// Writing the position directly enforces the height band outside the physics solver.
			bodyPos.y = Mathf.Clamp(bodyPos.y, m_MinHeight, m_MaxHeight);
			m_BodyRigidbody.position = bodyPos;

			if(isEngineVolume)
			{
				// The factor 0.00333 is about 1/300. At 300 km/h, pitch is m_EnginePitch plus the
				// default, and volume is m_EngineFade plus 0.5.
				m_EngineSound.pitch = (m_EnginePitch * CurrentSpeed * 0.00333f) + m_DefaultEnginePitch;
				m_EngineSound.volume = (m_EngineFade * CurrentSpeed * 0.00333f) + 0.5f;
			}

			if(isNitroOn)
			{
				nitroAmount -= Time.deltaTime * m_NitroTimeRatio;
				if(nitroTime < 1)
				{
					nitroTime += Time.deltaTime;
					if(nitroTime > 1)
					{
						nitroTime = 1;
					}
				}
				// An empty gauge calls NitroOff, but the rest of this branch still runs once this
				// call.
				if(nitroAmount <= 0)
				{
					nitroAmount = 0;
					NitroOff();
				}

				// Below the cap, each call adds nitroAccel and lowers the screen particle start
				// speed by 12. The check after the assignment floors that speed at -200.
				if(currentNitroSpeed < maxNitroAccel)
				{
					currentNitroSpeed += nitroAccel;
					ParticleSystem.MainModule main = mNitroScreenParticle.main;
					ParticleSystem.MinMaxCurve startSpeed = mNitroScreenParticle.main.startSpeed;
					startSpeed.constant -= 12;
					main.startSpeed = startSpeed;
					if(currentNitroSpeed > maxNitroAccel)
					{
						currentNitroSpeed = maxNitroAccel;
					}

					if(mNitroScreenParticle.main.startSpeed.constant <= -200)
					{
						startSpeed.constant = -200;
						main.startSpeed = startSpeed;
					}
				}
			}
			else
			{
				// After nitro ends, speed decays by 1.2 times nitroAccel per call while the
				// particle speed rises 12 per call, capped at 100. The call that goes below zero
				// resets speed and particle speed to 0 and hides effect 0.
				if(currentNitroSpeed != 0)
				{
					currentNitroSpeed -= nitroAccel * 1.2f;
					ParticleSystem.MainModule main = mNitroScreenParticle.main;
					ParticleSystem.MinMaxCurve startSpeed = mNitroScreenParticle.main.startSpeed;
					startSpeed.constant += 12;
					main.startSpeed = startSpeed;
					if(currentNitroSpeed < 0)
					{
						currentNitroSpeed = 0;
						isNitroSlowDown = false;
						startSpeed.constant = 0;
						main.startSpeed = startSpeed;
						mNitroEffect[0].SetActive(false);
					}

					if(mNitroScreenParticle.main.startSpeed.constant >= 100)
					{
						startSpeed.constant = 100;
						main.startSpeed = startSpeed;
					}
				}
			}
			// Stored for the next call's climb or descend test.
			lastBodyHeight = m_Body.position.y;

			// Wing trails show only at 10 km/h and above.
			if(CurrentSpeed < 10)
			{
				m_WingLine[0].enabled = false;
				m_WingLine[1].enabled = false;
			}
			else
			{
				m_WingLine[0].enabled = true;
				m_WingLine[1].enabled = true;
			}
		}

		/// <summary>
		/// Only guardrail hits above 10 km/h raise drag and lock rotation. ResetDrag undoes this
		/// 0.1 seconds later.
		/// </summary>
		private void OnCollisionEnter(Collision other)
		{
			if(other.collider.tag.Equals("GuardRail") && !isChangeDrag)
			{
				if(CurrentSpeed > 10)
				{
					isChangeDrag = true;
					m_BodyRigidbody.drag = rigidbodyDrag;
					m_BodyRigidbody.freezeRotation = true;
					Invoke("ResetDrag", 0.1f);
				}
			}
		}

		/// <summary>
		/// Any contact ending clears the guardrail state and restores cruising drag.
		/// </summary>
		private void OnCollisionExit(Collision other)
		{
			isChangeDrag = false;
			m_BodyRigidbody.drag = 0.3f;
		}

		public void OnTriggerPart(string[] other)
		{

		}

		/// <summary>
		/// Lets Move set engine pitch and volume from speed from now on.
		/// </summary>
		public void PlayEngineSound()
		{
			isEngineVolume = true;
			if(m_EngineSound != null)
			{
				m_EngineSound.Play();
			}
		}

		/// <summary>
		/// Ignores the call when the gauge is full and clamps at 1, so 0.8 plus 0.5 gives 1.
		/// </summary>
		public void FillNitro(float fillAmount)
		{
			if(nitroAmount >= 1)
			{
				return;
			}

			nitroAmount += fillAmount;
			if(nitroAmount > 1)
			{
				nitroAmount = 1;
			}
		}

		/// <summary>
		/// Effect 1 goes off now. Effect 0 waits for Move's decay.
		/// </summary>
		public void NitroOff()
		{
			if(isNitroOn)
			{
				isNitroOn = false;
				mMaxSpeed = m_MaxSpeed;
				nitroTime = 0f;
				isNitroSlowDown = true;
				mNitroEffect[1].SetActive(false);
			}
		}

		/// <summary>
		/// Refuses when the gauge is exactly 0 or nitro is already on. Resetting the particle speed
		/// to 0 starts the ramp in Move fresh.
		/// </summary>
		public void NitroOn()
		{
			if(nitroAmount == 0 || isNitroOn)
			{
				return;
			}

			mMaxSpeed = m_MaxSpeed + m_NitroTopSpeed;
			nitroTime = 0;
			isNitroOn = true;
			isNitroSlowDown = false;

			ParticleSystem.MainModule main = mNitroScreenParticle.main;
			ParticleSystem.MinMaxCurve startSpeed = mNitroScreenParticle.main.startSpeed;
			startSpeed.constant = 0;
			main.startSpeed = startSpeed;
			
			mNitroEffect[0].SetActive(true);
			mNitroEffect[1].SetActive(true);
			m_BoostSound.Play();
		}
		#endregion

		#region Event
		/// <summary>
		/// If contact is still ongoing, isChangeDrag is still true and drag stays at half the
		/// guardrail value. Otherwise cruising drag returns.
		/// </summary>
		void ResetDrag()
		{
			isLockRotate = false;
			m_BodyRigidbody.drag = isChangeDrag ? rigidbodyDrag*0.5f : 0.3f;
			m_BodyRigidbody.freezeRotation = false;
		}

		/// <summary>
		/// Moves the transform only, so the rigidbody keeps its velocity.
		/// </summary>
		public void ResetPosition()
		{
			m_Body.position = m_DefaultPosition;
			m_Body.eulerAngles = m_DefaultEulerAngle;
		}
		#endregion
		/// <summary>
		/// Each call adds a new AudioSource to this GameObject. Volume rolls off from 5 to
		/// maxRolloffDistance units, with doppler off.
		/// </summary>
		private AudioSource SetUpEngineAudioSource(AudioClip clip, float volume, float pitch, bool loop)
		{
			// create a new audio source
			AudioSource source = gameObject.AddComponent<AudioSource>();
			// set the clip
			source.clip = clip;
			// set volume and pitch
			source.volume = volume;
			source.pitch = pitch;
			// set the audio source to loop
			source.loop = loop;
			source.minDistance = 5f;
			source.maxDistance = maxRolloffDistance;
			source.dopplerLevel = 0f;
			// return the component so we can play it when we want
			return source;
		}
	}
}
