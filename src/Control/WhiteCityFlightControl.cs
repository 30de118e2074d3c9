/*
 * Flies an aircraft on top of FlightControl by setting rotations and adding relative
 * VelocityChange forces directly on each Move call. Move deadzones and rescales the yaw, throttle,
 * roll and pitch inputs, turns them into a yaw rotation, tilt angles and a force, clamps tilt and
 * height, spins the propellers in step with speed, and updates nitro. Nitro adds currentNitroSpeed
 * to the forward force, ramping it up while the gauge drains and back down after NitroOff, and a
 * screen particle's start speed is shifted by a fixed step on each change. Drag is switched
 * between default, brake and collision values by Move and OnCollisionEnter.
 */
using Global;
using UnityEngine;

namespace Control
{
    public class WhiteCityFlightControl : FlightControl
    {
        [Header("UI")]
        [SerializeField] private string m_RootNitroEffectName;
        /// <summary>
        /// ChangeObjectName and LinkObject both loop over mNitroEffect's two slots, so this array
        /// needs at least two names.
        /// </summary>
        [SerializeField] private string[] m_NitroEffectName;
        [SerializeField] private string m_NitroScreenParticleName;
        private ParticleSystem mNitroScreenParticle;

        [Header("Nitro")]
        [SerializeField]
        private float m_NitroTimeRatio = 0.2f;
        [SerializeField]
        private float m_MaxNitroAccel = 60.0f;
        [SerializeField]
        private float m_NitroAccel = 3.0f;
        [SerializeField]
        private float m_NitroTopSpeed = 100.0f;

        [Header("Rigidbody")]
        [SerializeField]
        private float m_DefaultDrag;
        [SerializeField]
        private float m_DefaultAngularDrag;
        [SerializeField]
        private float m_CollisionDrag;
        [SerializeField]
        private float m_CollisionAngularDrag;
        [SerializeField]
        private float m_BrakeDrag;

        [Header("This")]
        [SerializeField]
        private Transform m_ThirdViewBody;

        [Header("Speed")]
        [SerializeField]
        private AnimationCurve m_SlowlyCurve;
        /// <summary>
        /// Added to pitchVelocity, so it becomes extra forward force on the body's z axis.
        /// </summary>
        private float currentNitroSpeed = 0.0f;

        [Header("Effect")]
        [SerializeField]
        private TrailRenderer[] m_WingLine;

        /// <summary>
        /// Slot 1 is hidden at NitroOff, while slot 0 stays visible until the nitro speed has
        /// ramped back to 0.
        /// </summary>
        private GameObject[] mNitroEffect = new GameObject[2];
        private AudioSource mBoostSound;

        private Vector3 currentForce;
        private Vector3 currentEulerAngle;
        private Vector3 defaultThirdViewPosition;
        private Vector3 defaultThirdViewAngle;

        private float throttleVelocity = 0.0f;
        private float yawVelocity = 0.0f;
        private float rollVelocity = 0.0f;
        private float pitchVelocity = 0.0f;
        private float dopplerLevel = 1.0f;

        private float nitroAmount = 0.0f;
        private float currentNitroTime = 0.0f;
        private float slowlyDeltaTime = 0.0f;
        private float lastEuelrAngle = 0.0f;
        private bool isEngineVolume = false;
        private bool isNitroOn = false;
        private bool isNitroSlowDown = false;
        /// <summary>
        /// Set while throttle, roll and pitch are all zero, with m_BrakeDrag applied. Any of those
        /// inputs restores the default drag.
        /// </summary>
        private bool isSlowDown = false;
        /// <summary>
        /// True for the one Move call that follows a collision.
        /// </summary>
        private bool isCollision = false;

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
        public float NitroGauge { get { return nitroAmount; } }
        public bool OnNitro { get { return isNitroOn; } }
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

        /// <summary>
        /// Only the forward component of velocity counts, converted from m/s to km/h with 3.6 and
        /// made positive. Moving 10 m/s straight backward reads 36, and purely sideways or vertical
        /// motion reads 0.
        /// </summary>
        public override float CurrentSpeed
        {
            get
            {
                float m_Velocity = Vector3.Dot(m_BodyRigidbody.velocity, m_Body.forward) * 3.6f;
                return m_Velocity < 0 ? -m_Velocity : m_Velocity;
            }
        }

        /// <summary>
        /// Requires a "Test Scene" object with a TestScene component. m_EngineClip needs two
        /// entries: [0] is the looping engine, silent until PlayEngineSound sets isEngineVolume,
        /// and [1] is the boost sound.
        /// </summary>
        private void Awake()
        {
            TestScene mTest = GameObject.Find("Test Scene").GetComponent<TestScene>();
            if (mTest.m_Test)
            {
                ChangeObjectName();
            }

            mEngineSound = SetUpEngineAudioSource(m_EngineClip[0], 0.0f, 0.0f, true);
            mBoostSound = SetUpEngineAudioSource(m_EngineClip[1], 1.0f, 1.0f, false);

            mEngineSound.dopplerLevel = dopplerLevel;
            mEngineSound.volume = 0.0f;
            mMaxSpeed = m_MaxSpeed;


            StartCoroutine(WaitLoading(true));
        }

        /// <summary>
        /// Strips "(Clone)" from every name that LinkObject later looks up, but only when the test
        /// flag is set in Awake.
        /// </summary>
        protected override void ChangeObjectName()
        {
            m_RootNitroEffectName = m_RootNitroEffectName.Replace("(Clone)", string.Empty);
            m_NitroScreenParticleName = m_NitroScreenParticleName.Replace("(Clone)", string.Empty);
            for (int i = 0; i < mNitroEffect.Length; i++)
            {
                m_NitroEffectName[i] = m_NitroEffectName[i].Replace("(Clone)", string.Empty);
            }
        }
        /// <summary>
        /// Does nothing when the gauge is already full; otherwise it adds the amount and clamps at
        /// 1.
        /// </summary>
        public void FillNitro(float fillAmount)
        {
            if (nitroAmount >= 1.0f)
                return;

            nitroAmount += fillAmount;
            if (nitroAmount > 1.0f)
            {
                nitroAmount = 1.0f;
            }
        }
        protected override void InitScene()
        {
            isInitScene = false;
        }
        /// <summary>
        /// Each lookup searches the named root's children by name, and Move needs the screen
        /// particle and both effect slots filled here. mPropTransform must be at least as long as
        /// m_Prop.
        /// </summary>
        protected override void LinkObject()
        {
            Transform mRootNitroEffect = GameObject.Find(m_RootNitroEffectName).transform;
            for (int i = 0; i < mNitroEffect.Length; i++)
            {
                mNitroEffect[i] = FindChild(mRootNitroEffect, mRootNitroEffect.childCount, m_NitroEffectName[i]).gameObject;
            }
            mNitroScreenParticle = FindChild(mRootNitroEffect, mRootNitroEffect.childCount, m_NitroScreenParticleName).GetComponent<ParticleSystem>();

            for(int i = 0 ; i< m_Prop.Length ; i++)
            {
                mPropTransform[i] = m_Prop[i].transform;
            }

            GlobalInstance.Instance.CurrentLinkObjectCount++;
        }
        public override void Move(float yaw, float throttle, float roll, float pitch)
        {
            if (isInitScene)
                return;

            // A collision's drag lasts until the next Move call, which restores the default drag
            // and pushes the craft away (isCollision).
            isCollision = isChangeDrag;
            // Collision drag takes priority over the idle-brake check and is replaced by the
            // default drag on this call.
            if(isChangeDrag)
            {
                isChangeDrag = false;
                m_BodyRigidbody.drag = m_DefaultDrag;
            }
            else if(throttle == 0 && roll == 0 && pitch == 0 && !isSlowDown)
            {
                isSlowDown = true;
                m_BodyRigidbody.drag = m_BrakeDrag;
            }
            else if(isSlowDown)
            {
                if(throttle != 0 || roll != 0 || pitch != 0)
                {
                    isSlowDown = false;
                    m_BodyRigidbody.drag = m_DefaultDrag;
                }
            }

            // Nitro forces full pitch input, which the force below uses as forward thrust.
            if (isNitroOn)
            {
                pitch = 1.0f;
            }

            float m_TempThrottleSpeed = m_ThrottleSpeed;
            float m_TempYawSpeed = m_YawSpeed;
            float m_TempRollSpeed = m_RollSpeed;
            float m_TempPitchSpeed = m_PitchSpeed;

            // In the Move call after a collision, fixed higher throttle and pitch speeds are used
            // to push the craft away.
            if (isCollision)
            {
                m_TempThrottleSpeed = 4000.0f;
                m_TempPitchSpeed = 9000.0f;
            }

            // Inputs inside the deadzone become 0, and inputs outside it are shifted toward 0 by
            // the deadzone width.
            yaw = ((yaw < m_InputDeadzoneX) && (yaw > -m_InputDeadzoneX)) ? 0 : ((yaw > 0) ? (yaw - (m_InputDeadzoneX)) : (yaw - (-m_InputDeadzoneX)));
            throttle = ((throttle < m_InputDeadzoneY) && (throttle > -m_InputDeadzoneY)) ? 0 : ((throttle > 0) ? (throttle - (m_InputDeadzoneY)) : (throttle - (-m_InputDeadzoneY)));
            roll = ((roll < m_InputDeadzoneX) && (roll > -m_InputDeadzoneX)) ? 0 : ((roll > 0) ? (roll - (m_InputDeadzoneX)) : (roll - (-m_InputDeadzoneX)));
            pitch = ((pitch < m_InputDeadzoneY) && (pitch > -m_InputDeadzoneY)) ? 0 : ((pitch > 0) ? (pitch - (m_InputDeadzoneY)) : (pitch - (-m_InputDeadzoneY)));

            // This rescales so the shifted input still reaches 1. With a deadzone of 0.2, input 1
            // becomes 0.8 and then 0.8 + 0.8 * 0.25 = 1.0, while input 0.6 becomes 0.4 and then
            // 0.5.
            yaw += (yaw * (m_InputDeadzoneX / (1 - m_InputDeadzoneX)));
            throttle += (throttle * (m_InputDeadzoneY / (1 - m_InputDeadzoneY)));
            roll += (roll * (m_InputDeadzoneX / (1 - m_InputDeadzoneX)));
            pitch += (pitch * (m_InputDeadzoneY / (1 - m_InputDeadzoneY)));
            throttleVelocity = m_DefaultThrottle + (throttle * m_TempThrottleSpeed);
            yawVelocity = yaw * m_TempYawSpeed;
            rollVelocity = roll * m_TempRollSpeed;
            pitchVelocity = (pitch * m_TempPitchSpeed) + currentNitroSpeed;

            // Spin rate grows with speed, from half speed at rest to about full speed near 600
            // km/h. Four entries are required in both m_PropBlur and mPropTransform, and props 2
            // and 3 turn in the opposite direction.
            float multiply = 0.5f + CurrentSpeed * 0.00083f;
            for (int i = 0; i < 4; i++)
            {
                m_PropBlur[i].Rotate(Vector3.up, m_PropBlurMaxRpm * multiply * Time.deltaTime * m_RpmToDps);

                if (i == 2 || i == 3)
                {
                    mPropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * -multiply * Time.deltaTime * m_RpmToDps);
                }
                else
                {
                    mPropTransform[i].Rotate(Vector3.up, m_PropMaxRpm * multiply * Time.deltaTime * m_RpmToDps);
                }
            }

            if (yawVelocity != 0)
            {
                m_Body.Rotate(Vector3.up * yawVelocity, Space.Self);
            }

            // Pitch and roll are not accumulated: the target tilt is derived fresh from this
            // call's velocities, with only the current yaw kept.
            currentEulerAngle = m_Body.eulerAngles;
            currentEulerAngle.x = pitchVelocity * m_Tilt;
            currentEulerAngle.z = -rollVelocity * m_Tilt;

            if (currentEulerAngle.x > m_TiltMax)
            {
                currentEulerAngle.x = m_TiltMax;
            }

            if (currentEulerAngle.z > m_TiltMax)
            {
                currentEulerAngle.z = m_TiltMax;
            }
            else if (currentEulerAngle.z < -m_TiltMax)
            {
                currentEulerAngle.z = -m_TiltMax;
            }

            m_Body.rotation = Quaternion.Slerp(m_Body.rotation, Quaternion.Euler(currentEulerAngle), Time.deltaTime * m_SmoothRotateTime);

            // After smoothing, pitch or roll beyond 45 degrees either way is snapped back. Euler
            // angles read as 0 to 360, so 300 counts as 60 degrees and becomes 315, while 330
            // counts as 30 and is kept.
            currentEulerAngle = m_Body.eulerAngles;
            float m_Euler_x = (currentEulerAngle.x > 180.0f) ? 360 - currentEulerAngle.x : currentEulerAngle.x;
            float m_Euler_z = (currentEulerAngle.z > 180.0f) ? 360 - currentEulerAngle.z : currentEulerAngle.z;
            if (m_Euler_x > 45.0f)
            {
                currentEulerAngle.x = (currentEulerAngle.x > 180.0f) ? 315.0f : 45.0f;
            }
            if (m_Euler_z > 45.0f)
            {
                currentEulerAngle.z = (currentEulerAngle.z > 180.0f) ? 315.0f : 45.0f;
            }

            m_Body.eulerAngles = currentEulerAngle;
            currentEulerAngle = m_Body.eulerAngles;
            currentEulerAngle.x = 0.0f;
            m_ThirdViewBody.eulerAngles = currentEulerAngle;

            // Compared with the height stored at the end of the previous call. Falling adds speed
            // times m_ThrottleUpGain to the vertical force, and rising uses m_ThrottleDownGain.
            float heightLerm = 0.0f;
            if (lastBodyHeight > m_Body.position.y)
            {
                heightLerm = m_BodyRigidbody.velocity.magnitude * m_ThrottleUpGain;
            }
            else if (lastBodyHeight < m_Body.position.y)
            {
                heightLerm = m_BodyRigidbody.velocity.magnitude * m_ThrottleDownGain;
            }

            float m_ForwardValue = Vector3.Dot(m_BodyRigidbody.velocity, m_Body.forward);
            // Yaw input adds sideways force in proportion to forward speed, so turning pulls the
            // craft along the new heading.
            float m_YawValue = (yaw == 0) ? 0 : (m_ForwardValue * (m_RollSleep * yaw));

            // With no roll input, the current sideways velocity is negated as the x force, and as
            // a VelocityChange this cancels sideways drift in one call.
            float m_RollValue = Vector3.Dot(m_BodyRigidbody.velocity, m_Body.right);
            if (rollVelocity == 0 && rollVelocity != m_RollValue)
            {
                rollVelocity = -m_RollValue;
            }

            currentForce.x = rollVelocity + m_YawValue;
            currentForce.y = throttleVelocity + heightLerm;
            currentForce.z = pitchVelocity;

            // VelocityChange ignores mass and is applied once per Move call, so the effect depends
            // on how often Move is called.
            m_BodyRigidbody.AddRelativeForce(currentForce, ForceMode.VelocityChange);

            Vector3 m_Position = m_Body.position;
            // Height is kept within m_MinHeight and m_MaxHeight by moving the transform rather
            // than by applying force.
            m_Position.y = Mathf.Clamp(m_Position.y, m_MinHeight, m_MaxHeight);

            m_Body.position = m_Position;

            if (isEngineVolume)
            {
                mEngineSound.pitch = (m_EnginePitch * CurrentSpeed * m_PitchMultiplier) + m_DefaultEnginePitch;
                mEngineSound.volume = (m_EngineFade * CurrentSpeed * m_PitchMultiplier) + m_DefaultVolume;
            }

            if (isNitroOn)
            {
                nitroAmount -= Time.deltaTime * m_NitroTimeRatio;

                if (currentNitroTime < 1.0f)
                {
                    currentNitroTime += Time.deltaTime;
                    if (currentNitroTime > 1.0f)
                    {
                        currentNitroTime = 1.0f;
                    }
                }

                if (nitroAmount <= 0.0f)
                {
                    nitroAmount = 0.0f;
                    NitroOff();
                }

                // While ramping up, the screen particle's start speed is lowered by 12 per call
                // and held at no less than -200.
                if (currentNitroSpeed < m_MaxNitroAccel)
                {
                    currentNitroSpeed += m_NitroAccel;

                    ParticleSystem.MainModule mNitroScreenParticle_Main = mNitroScreenParticle.main;
                    ParticleSystem.MinMaxCurve mNitroScreenParticle_CurrentSpeed = mNitroScreenParticle.main.startSpeed;

                    mNitroScreenParticle_CurrentSpeed.constant -= 12.0f;
                    mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;

                    if (currentNitroSpeed > m_MaxNitroAccel)
                    {
                        currentNitroSpeed = m_MaxNitroAccel;
                    }
                    if (mNitroScreenParticle.main.startSpeed.constant <= -200.0f)
                    {
                        mNitroScreenParticle_CurrentSpeed.constant = -200.0f;
                        mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;
                    }
                }
            }
            else if (currentNitroSpeed != 0.0f)
            {
                currentNitroSpeed -= m_NitroAccel * 1.2f;

                ParticleSystem.MainModule mNitroScreenParticle_Main = mNitroScreenParticle.main;
                ParticleSystem.MinMaxCurve mNitroScreenParticle_CurrentSpeed = mNitroScreenParticle.main.startSpeed;

                mNitroScreenParticle_CurrentSpeed.constant += 12.0f;
                mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;

                if (currentNitroSpeed < 0.0f)
                {
                    currentNitroSpeed = 0.0f;
                    isNitroSlowDown = false;

                    mNitroScreenParticle_CurrentSpeed.constant = 0.0f;
                    mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;
                    mNitroEffect[0].SetActive(false);
                }
                if (mNitroScreenParticle.main.startSpeed.constant >= 100.0f)
                {
                    mNitroScreenParticle_CurrentSpeed.constant = 100.0f;
                    mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;
                }
            }

            lastBodyHeight = m_Body.position.y;
            lastEuelrAngle = m_Body.eulerAngles.y;

            // Wing trails show only at 10 km/h and above, by the forward speed from CurrentSpeed.
            if (CurrentSpeed < 10.0f)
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
        /// Only restores the speed cap and hides effect slot 1; Move ramps currentNitroSpeed back
        /// down afterwards.
        /// </summary>
        public void NitroOff()
        {
            if (isNitroOn)
            {
                isNitroOn = false;
                mMaxSpeed = m_MaxSpeed;
                currentNitroTime = 0.0f;
                isNitroSlowDown = true;
                mNitroEffect[1].SetActive(false);
            }
        }
        /// <summary>
        /// Refused when the gauge is exactly 0 or nitro is already on. The screen particle's start
        /// speed is reset to 0 so the ramp in Move starts from a known value.
        /// </summary>
        public void NitroOn()
        {
            if (nitroAmount == 0.0f || isNitroOn)
                return;

            mMaxSpeed = m_MaxSpeed + m_NitroTopSpeed;
            currentNitroTime = 0.0f;
            isNitroOn = true;
            isNitroSlowDown = false;

            ParticleSystem.MainModule mNitroScreenParticle_Main = mNitroScreenParticle.main;
            ParticleSystem.MinMaxCurve mNitroScreenParticle_CurrentSpeed = mNitroScreenParticle.main.startSpeed;

            mNitroScreenParticle_CurrentSpeed.constant = 0.0f;
            mNitroScreenParticle_Main.startSpeed = mNitroScreenParticle_CurrentSpeed;

            mNitroEffect[0].SetActive(true);
            mNitroEffect[1].SetActive(true);
            mBoostSound.Play();
        }
        /// <summary>
        /// Any collision sets collision drag. The next Move call restores the default drag and uses
        /// the fixed push speeds.
        /// </summary>
        private void OnCollisionEnter(Collision other)
        {
            isChangeDrag = true;
            m_BodyRigidbody.drag = m_CollisionDrag;
        }
        private void OnCollisionExit(Collision other)
        {
        }
        /// <summary>
        /// Turns on the speed-driven pitch and volume updates in Move and starts the looping engine
        /// source if it exists.
        /// </summary>
        public void PlayEngineSound()
        {
            isEngineVolume = true;

            if(mEngineSound != null)
            {
                mEngineSound.Play();
            }
        }
        public void ResetPosition()
        {
            m_Body.position = m_DefaultPosition;
            m_Body.eulerAngles = m_DefaultEulerAngle;
        }
        /// <summary>
        /// Applies brake drag directly without setting isSlowDown.
        /// </summary>
        public void SlowDown()
        {
            m_BodyRigidbody.drag = m_BrakeDrag;
        }
    }
}
