/*
 * Base for rigidbody flying vehicles, with propeller, speed, tilt, throttle and engine-audio
 * settings for subclasses that implement Move. CurrentSpeed measures speed along the body's own
 * axes, and CapSpeed uses it against mMaxSpeed, which subclasses must set. SetUpEngineAudioSource
 * builds an engine source with Doppler and this object's rolloff distance.
 */
using System.Linq;
using UnityEngine;

namespace Control{
	public abstract class FlightControl : SceneWithAsset{

		[Header ("This")]
		[SerializeField] protected Transform m_Body;
		protected Transform[] mPropTransform = new Transform[4];
		[SerializeField] protected Rigidbody m_BodyRigidbody;
		[SerializeField] protected GameObject[] m_Prop;
		[SerializeField] protected Transform[] m_PropBlur;

		[Header ("Position")]
		[SerializeField] protected Vector3 m_DefaultPosition;
		[SerializeField] protected Vector3 m_DefaultEulerAngle;

		[Header("Speed")]
		[SerializeField] protected float m_MaxSpeed;
		[SerializeField] protected float m_ThrottleSpeed;
		[SerializeField] protected float m_YawSpeed ;
		[SerializeField] protected float m_RollSpeed ;
		[SerializeField] protected float m_PitchSpeed;
		[SerializeField] protected float m_RollSleep = 1f;
		[SerializeField] protected float m_PitchSlowDownAmount;

		[Header("Audio")]
		[SerializeField] protected AudioClip[] m_EngineClip;
		[SerializeField] protected float m_DefaultVolume = 0.5f;
		[SerializeField] public float m_PitchMultiplier = 1f;
		protected AudioSource mEngineSound;

		[SerializeField] protected float m_TiltMax;
		[SerializeField] protected float m_Tilt;
		[SerializeField] protected float m_SmoothRotateTime;

		[SerializeField] protected float m_ThrottleUpGain;
		[SerializeField] protected float m_ThrottleDownGain;
		[Header("Detail")]
		[SerializeField] protected float m_DefaultThrottle = 30.0f;
		[SerializeField] protected float m_TakeoffThrottle = 60.0f;
		[SerializeField] protected float m_EngineFade;
		[SerializeField] protected float m_EnginePitch;
		[SerializeField] protected float m_DefaultEnginePitch;
		[SerializeField] protected float m_InputDeadzoneX;
		[SerializeField] protected float m_InputDeadzoneY;

		[SerializeField] protected float m_MinHeight;
		[SerializeField] protected float m_MaxHeight;

		[SerializeField] protected float m_PropMaxRpm = 200.0f;
		[SerializeField] protected float m_RpmToDps = 60f;
		[SerializeField] protected float m_PropBlurMaxRpm = 100.0f;

		[SerializeField] protected float m_MaxRolloffDistance = 500f;

		protected float lastBodyHeight = 0f;
		protected float mMaxSpeed;

		protected bool isChangeDrag = false;
		protected bool isPlayEngineVolume = false;

		public abstract void Move(float yaw, float throttle, float roll, float pitch);

		/// <summary>
		/// Returns the largest absolute body-axis component in km/h, not the full magnitude.
		/// Example: 10 m/s forward and 5 m/s up reads 36, not 40.2. Overriding this property also
		/// changes when CapSpeed triggers.
		/// </summary>
		public virtual float CurrentSpeed { get { 
				float fowardSpeed = Vector3.Dot (m_BodyRigidbody.velocity, m_Body.forward) * 3.6f;
				float sidewaySpeed = Vector3.Dot (m_BodyRigidbody.velocity, m_Body.right) * 3.6f;
				float upwardSpeed = Vector3.Dot (m_BodyRigidbody.velocity, m_Body.up) * 3.6f;

				fowardSpeed = Mathf.Abs (fowardSpeed);
				sidewaySpeed = Mathf.Abs (sidewaySpeed);
				upwardSpeed = Mathf.Abs (upwardSpeed);

				float speed = Mathf.Max (fowardSpeed, sidewaySpeed);
				speed = Mathf.Max (speed, upwardSpeed);

				return speed;
			} 
		}
		public void CapSpeed() {
			if (CurrentSpeed > mMaxSpeed) {
				// The check uses CurrentSpeed, but the new velocity has a total magnitude of
				// mMaxSpeed, keeping its direction. Example: mMaxSpeed 72 sets it to 20 m/s.
				m_BodyRigidbody.velocity = mMaxSpeed / 3.6f * m_BodyRigidbody.velocity.normalized;
			}
		}

		public AudioSource SetUpEngineAudioSource(AudioClip clip, float volume, float pitch, bool loop) {
			// Each call adds another AudioSource. Playback is not started here.
			AudioSource source = gameObject.AddComponent<AudioSource> ();

			source.clip = clip;
			source.volume = volume;
			source.pitch = pitch;
			source.loop = loop;

			source.minDistance = 5;
			source.maxDistance = m_MaxRolloffDistance;
			source.dopplerLevel = 1;
			return source;
		}
	}
}
