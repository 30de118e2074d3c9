/*
 * Base for cars driven through four WheelColliders, holding the steering, braking, gear and rev
 * logic that subclasses call from their Move and other abstract steps. Gear and rev state is
 * shared: GearChanging moves currentGearCount up or down one step, and CalculateRevs uses that
 * gear to smooth gearFactor and derive Revs. The speed ratios divide by MaxSpeed, which reads
 * mMaxSpeed rather than m_MaxSpeed, so a subclass must set it to a nonzero value before these run.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

namespace Control
{
    public abstract class CarControl : SceneWithAsset
    {
        protected internal enum SpeedType
        {
            MPH,
            KPH
        }

        protected enum FrictionType
        {
            Friction_Default,
            Friction_Drift,
            Friction_Max
        }

		// this
		[Header ("This")]
		[SerializeField] protected UnityEngine.Transform m_Body;
		[SerializeField] protected UnityEngine.Rigidbody m_Rigidbody;
		[SerializeField] protected GameObject m_HeadLight;
		/// <summary>
		/// Indices 0 and 1 are the steered wheels, 2 and 3 the braked ones, and SteerHelper assumes
		/// all four exist.
		/// </summary>
		[SerializeField] protected UnityEngine.WheelCollider[] m_WheelColliders = new UnityEngine.WheelCollider[4];
		[SerializeField] protected UnityEngine.Transform[] m_Wheel = new UnityEngine.Transform[4];
		[SerializeField] protected WheelEffects[] m_WheelEffects = new WheelEffects[2];
		[SerializeField] protected float m_DriftRange = 0.1725f;
		[SerializeField] protected Vector3 m_DefaultPosition;
		[SerializeField] protected UnityEngine.Vector3 m_DefaultEulerAngle;
		[SerializeField] protected UnityEngine.Vector3 m_CenterOfMass;
		[SerializeField] protected UnityEngine.WheelCollider m_DefaultWheelCollider;
		[SerializeField] protected UnityEngine.WheelCollider m_NormalWheelCollider;


		// value
		[Header ("Value")]
		[SerializeField] protected SpeedType m_SpeedType;
		[SerializeField] protected float m_FullTorqueOverAllWheels;
		[SerializeField] protected float m_MaximumSteerAngle;
		[SerializeField] protected float m_SlipLimit;
		[SerializeField] protected float m_BrakeTorque;
		[SerializeField] protected float m_ReverseTorque;
		[SerializeField] protected float m_SteerSensitivity;
		[Range(0,90)]
		[SerializeField] protected float m_SteerAngleAtMaxSpeed;
		[Range(0,1)]
		[SerializeField] protected float m_TractionControl;
		[Range(0,1)]
		[SerializeField] protected float m_SteerHelper;
		[SerializeField] protected float m_MaxSpeed = 200;

		protected UnityEngine.Vector3[] defaultWheelAngle = new UnityEngine.Vector3[2];


		/// <summary>
		/// This field is static, so every car shares the same gear count.
		/// </summary>
		protected static int noOfGears = 4;
		/// <summary>
		/// Converts the rigidbody speed from m/s to km/h, so 10 m/s reads as 36. It is a magnitude,
		/// so it is never negative.
		/// </summary>
		public float CurrentSpeed { get { return m_Rigidbody.velocity.magnitude*3.6f;} }
		public float MaxSpeed { get {return mMaxSpeed; }}

		public float Revs { get; private set; }	// 가속에 따른 전체 진행도
		public int GearCount { get { return currentGearCount; }}

		protected float[] sidewaysSlip = new float[2];
		protected float revRangeBoundary = 0.7f;
		protected float rpmLimit = 710f;
		protected float currentTorque;
		protected float fullTorque;
		protected float mMaxSpeed;
		protected float steerAngle;
		protected float speedInKmH;
		protected float oldRotation;
		protected float gearFactor;

		protected int noOfNitroGears;
		protected int currentGearCount;

		protected bool isChangeDrag = false;
		protected bool isNormalFriction = false;
		// Brake
		protected void ApplyBrake(float brake) {
			// Only the rear wheels brake. Example: brake 0.5 with m_BrakeTorque 20000 puts 10000
			// on each wheel. Because CurrentSpeed cannot be negative, the zeroing branch runs only
			// at exactly zero speed.
			if (brake > 0) {
				if (CurrentSpeed > 0) {
					float newTorque = brake * m_BrakeTorque;
					m_WheelColliders [2].brakeTorque = newTorque;
					m_WheelColliders [3].brakeTorque = newTorque;
				} else {
					m_WheelColliders [2].brakeTorque = 0;
					m_WheelColliders [3].brakeTorque = 0;
				}
			}
			else {
				m_WheelColliders [2].brakeTorque = 0;
				m_WheelColliders [3].brakeTorque = 0;
			}
		}

		protected void CalculateGearFactor() {
			// Example: 4 gears and no nitro gears give f = 0.25, so gear 1 spans 0.25–0.5 of max
			// speed, and a ratio of 0.4 gives a target of 0.6.
			var f = (1 / (float)(noOfGears+noOfNitroGears));
			// gear number factor is a normalised representation of the current speed within the current gear's range of speeds.
			// We smooth towards the 'target' gear factor, so that revs don't instantly snap up or down when changing gear.
			var targetGearFactor = Mathf.InverseLerp (f * currentGearCount, f * (currentGearCount + 1), Mathf.Abs (CurrentSpeed/MaxSpeed));
			// Moves a deltaTime fraction of the way toward the target each call, about 2% at 50
			// fps.
			gearFactor = Mathf.Lerp (gearFactor, targetGearFactor, Time.deltaTime);
		}

		protected void CalculateRevs() {

			CalculateGearFactor ();
			var gearNumFactor = currentGearCount / (float)(noOfGears+noOfNitroGears);
			// Example with 4 gears and no nitro: gear 1 gives gearNumFactor 0.25. The minimum is
			// then 0.7×CurveFactor(0.25) = 0.306 and the maximum is 0.775, so a gearFactor of 0.6
			// yields Revs 0.5875. Each nitro gear adds 0.2 to the top of the range, so Revs can go
			// above 1.
			var revsRangeMin = ULerp(0f, revRangeBoundary, CurveFactor(gearNumFactor));
			var revsRangeMax = ULerp(revRangeBoundary, 1.0f+noOfNitroGears*0.2f, gearNumFactor);
			Revs = ULerp(revsRangeMin, revsRangeMax, gearFactor);
		}

		// Steer
		protected void CalculateSteerAngle(float steering) {

			// The isNormalFriction flag means the sideways friction is copied only when steering
			// changes between zero and nonzero. Straight driving uses the normal profile and any
			// steering uses the default profile.
			if (steering == 0 && !isNormalFriction) {
				isNormalFriction = true;
				for (int i = 0; i < m_WheelColliders.Length; i++) {
					m_WheelColliders [i].sidewaysFriction = m_NormalWheelCollider.sidewaysFriction;
				}
			} 
			else if (steering != 0 && isNormalFriction) {
				isNormalFriction = false;
				for (int i = 0; i < m_WheelColliders.Length; i++) {
					m_WheelColliders [i].sidewaysFriction = m_DefaultWheelCollider.sidewaysFriction;
				}
			}
				
			// Mathf.Lerp clamps this factor to 0–1. Example: sensitivity 1, speed 50 and max 200
			// give 0.40, so angles of 25 and 15 blend to about 21 degrees before scaling by
			// steering.
			var speedFactor = m_SteerSensitivity * CurrentSpeed*1.609344f / (MaxSpeed);

			steerAngle = Mathf.Lerp (m_MaximumSteerAngle, m_SteerAngleAtMaxSpeed, speedFactor);

			steerAngle *= steering;
			m_WheelColliders[0].steerAngle = steerAngle;
			m_WheelColliders[1].steerAngle = steerAngle;
		}

		protected static float CurveFactor(float factor) {
			// Ease-out curve that maps 0 to 0, 0.5 to 0.75 and 1 to 1.
			return 1-(1-factor)*(1-factor);
		}

		// move
		public abstract void Move(float steering, float accel, float handBrake);

		protected abstract void ApplyAccel(float accel, float brake);
		protected abstract void CheckForWheelSpin(float steering);
		protected abstract void CapSpeed();
		protected abstract void AdjustTorque(float forwardSlip);

		protected void GearChanging() {
			float f = Mathf.Abs (CurrentSpeed / MaxSpeed);
			float upGearLimit = (1/(float)(noOfGears+noOfNitroGears))*(currentGearCount+1);
			float downGearLimit = (1/(float)(noOfGears+noOfNitroGears))*(currentGearCount);
			// Each call moves at most one gear. Example with 4 gears: in gear 1 a speed ratio of
			// 0.55 goes over the 0.5 limit and shifts to gear 2. The top gear is capped at the
			// total count minus one.
			if (currentGearCount > 0 && f < downGearLimit) {
				currentGearCount--;
			}
			if (f > upGearLimit && currentGearCount < noOfGears+noOfNitroGears-1) {
				currentGearCount++;
			}
		}

		protected AudioSource SetUpEngineAudioSource(AudioClip clip, float volume, float pitch, bool loop)
		{
			// Each call adds a new AudioSource and does not start playback.
			AudioSource source = gameObject.AddComponent<AudioSource> ();

			source.clip = clip;
			source.volume = volume;
			source.pitch = pitch;
			source.loop = loop;

			source.minDistance = 5;
			source.maxDistance = 500;
			source.dopplerLevel = 0;
			return source;
		}

		protected void SteerHelper()
		{
			// If any wheel is off the ground, the method returns before oldRotation is updated.
			for (int i = 0; i < 4; i++)
			{
				WheelHit wheelhit;
				m_WheelColliders[i].GetGroundHit(out wheelhit);
				if (wheelhit.normal == Vector3.zero)
					return; // wheels arent on the ground so dont realign the rigidbody velocity
			}

			// this if is needed to avoid gimbal lock problems that will make the car suddenly shift direction
			if (Mathf.Abs(oldRotation - transform.eulerAngles.y) < 10f)
			{
				// Turns the velocity by a share of this frame's yaw change. Example: a 4° turn
				// with m_SteerHelper 0.5 rotates it 2°. A jump across 0/360, such as 359 to 1,
				// differs by 358 and is skipped by the 10° check.
				var turnadjust = (transform.eulerAngles.y - oldRotation) * m_SteerHelper;
				Quaternion velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);
				m_Rigidbody.velocity = velRotation * m_Rigidbody.velocity;
			}
			oldRotation = transform.eulerAngles.y;
		}


		private void TractionControl()
		{
			WheelHit wheelHit;
			// Passes each wheel's forward slip in turn to the subclass's AdjustTorque.
			for (int i = 0; i < m_WheelColliders.Length; i++)
			{
				m_WheelColliders[i].GetGroundHit(out wheelHit);
				AdjustTorque(wheelHit.forwardSlip);
			}
		}

		// Custom Function
		protected float ULerp(float from, float to, float value)
		{
			// Unclamped linear blend, so a value of 1.5 gives a result past `to`.
			return (1.0f - value)*from + value*to;
		}
    }
}
