/*
 * Drives a four-wheel car on top of CarControl and adds a nitro boost that raises the torque
 * ceiling, the top speed and the rev cutoff while it is active. Move is the per-frame entry point.
 * It syncs the front wheel meshes to their colliders and switches idle drag, then runs the
 * steering, thrust, speed cap, revs, gears, brake, wheel-spin and traction steps in a fixed order.
 * Drifting at speed fills the nitro gauge, which NitroOn spends and NitroOff ends. After nitro
 * ends, isNitroSlowdown drives the car in reverse until its speed is back under the normal cap,
 * and the tire smoke and wing spark particles are scaled with speed while effects are enabled.
 */
using Global;
using System;
using UnityEngine;

namespace Control
{
    public class WhiteCityCarControl : CarControl
    {
        [Header("UI")]
        [SerializeField] private string m_RootNitroEffectName;
        [SerializeField] private string m_NitroEffectName;
        /// <summary>
        /// Every loop indexes m_TireSmoke and m_WingSpark together, so m_WingSpark needs at least
        /// as many entries as m_TireSmoke, and Move also uses indices 0 and 1 of both directly.
        /// </summary>
        [SerializeField] private ParticleSystem[] m_TireSmoke;
        [SerializeField] private ParticleSystem[] m_WingSpark;

        /// <summary>
        /// These are added on top of the base values while nitro is on: the top speed is added to
        /// m_MaxSpeed and the torque to m_FullTorqueOverAllWheels.
        /// </summary>
        [SerializeField] private float m_NitroTopSpeed = 100.0f;
        [SerializeField] private float m_NitroFullTorque = 8000.0f;
        /// <summary>
        /// Gauge drained per second of nitro; at 0.2 a full gauge of 1.0 lasts five seconds.
        /// </summary>
        [SerializeField] private float m_NitroTimeRatio = 0.2f;
        /// <summary>
        /// Added to rpmLimit in ApplyAccel while nitro is on, which lets the wheels spin faster
        /// before thrust is cut.
        /// </summary>
        [SerializeField] private float m_NitroRpmLimit = 4500.0f;

        /// <summary>
        /// Resolved by name in LinkObject; NitroOn and NitroOff toggle it, so LinkObject has to run
        /// before either is called.
        /// </summary>
        private GameObject mNitroEffect;

        private AudioSource m_BoostSound;
        [SerializeField] private AudioClip m_BoostClip;

        private Transform skidLine;

        /// <summary>
        /// Gauge in the range 0 to 1. FillNitro and CheckForWheelSpin clamp it at 1, and Move
        /// clamps it at 0 while draining.
        /// </summary>
        private float nitroAmount = 0.0f;
        /// <summary>
        /// Seconds since NitroOn, capped at 1 and reset to 0 by both NitroOn and NitroOff.
        /// </summary>
        private float nitroTime = 0.0f;
        /// <summary>
        /// Continuous time wheel 0 has slid past m_DriftRange; it is reset as soon as that wheel
        /// grips again.
        /// </summary>
        private float checkNitroFillupTime = 0.0f;
        private bool isNitroOn = false;
        /// <summary>
        /// Set by NitroOff and cleared in Move once CurrentSpeed is back at or under mMaxSpeed;
        /// while set, ApplyAccel applies reverse thrust.
        /// </summary>
        private bool isNitroSlowdown = false;
        private bool isEnableEffect = false;

        public float NitroGauge { get { return nitroAmount; } }
        public float NitroTime { get { return nitroTime; } }

        public int NitroGears { get { return noOfNitroGears; } }
        public bool OnNitro { get { return isNitroOn; } }

        private void Awake()
        {
            // GameObject.Find returns null when no object of that name exists, so the scene must
            // contain a "Test Scene" object with a TestScene component or this line throws.
            TestScene mTest = GameObject.Find("Test Scene").GetComponent<TestScene>();
            if (mTest.m_Test)
            {
                ChangeObjectName();
            }

            // These angles are stored so that DisableObject can put the front wheel meshes back to
            // this pose.
            defaultWheelAngle[0] = m_Wheel[0].eulerAngles;
            defaultWheelAngle[1] = m_Wheel[1].eulerAngles;

            m_WheelColliders[0].attachedRigidbody.centerOfMass = m_CenterOfMass;
            m_WheelColliders[1].attachedRigidbody.centerOfMass = m_CenterOfMass;

            for (int i = 0; i < m_TireSmoke.Length; i++)
            {
                m_TireSmoke[i].gameObject.SetActive(false);
                m_WingSpark[i].gameObject.SetActive(false);
            }

            // Torque starts reduced by the traction share: with 2500 full torque and
            // m_TractionControl 0.2 it starts at 2000, and AdjustTorque then ramps it toward
            // fullTorque.
            currentTorque = m_FullTorqueOverAllWheels - m_TractionControl * m_FullTorqueOverAllWheels;
            fullTorque = m_FullTorqueOverAllWheels;
            mMaxSpeed = m_MaxSpeed;
            currentGearCount = 1;
            isNormalFriction = true;
            // Effects start enabled for every camera setting except the one whose enum value is 0.
            isEnableEffect = (int)GlobalInstance.Instance.CurrentCamera == 0 ? false : true;

            m_BoostSound = SetUpEngineAudioSource(m_BoostClip, 0.8f, 1.0f, false);

            StartCoroutine(WaitLoading(true));
        }

        /// <summary>
        /// TractionControl calls this once per wheel collider on every Move, so each frame applies
        /// the step four times. Under nitro the step is 1000 * m_TractionControl. With 0.5 that is
        /// +2000 per frame, taking torque from 2500 to the nitro ceiling of 10500 in four frames.
        /// Otherwise torque drops by 10 * m_TractionControl when the wheel's forward slip reaches
        /// m_SlipLimit and torque is not negative, and it rises by the same step, clamped at
        /// fullTorque, in every other case.
        /// </summary>
        protected override void AdjustTorque(float forwardSlip)
        {
            if (isNitroOn)
            {
                currentTorque += 1000.0f * m_TractionControl;
                if (currentTorque > fullTorque)
                {
                    currentTorque = fullTorque;
                }
            }
            else
            {
                if (forwardSlip >= m_SlipLimit && currentTorque >= 0)
                {
                    currentTorque -= 10.0f * m_TractionControl;
                }
                else
                {
                    currentTorque += 10.0f * m_TractionControl;
                    if (currentTorque > fullTorque)
                    {
                        currentTorque = fullTorque;
                    }
                }
            }
        }
        /// <summary>
        /// Lets CheckForWheelSpin start skid audio on a wheel only when no wheel is already playing
        /// it, so at most one skid sound starts at a time.
        /// </summary>
        private bool AnySkidSoundPlaying()
        {
            for (int i = 0; i < m_WheelEffects.Length; i++)
            {
                if (m_WheelEffects[i].PlayingAudio)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The cases are checked in priority order. Slowdown after nitro ignores input and pushes
        /// with 1.2 times the reverse torque. Nitro without brake gives half of currentTorque
        /// forward, or reverse for negative input. Normal forward thrust grows with gear: accel 1,
        /// currentTorque 2000 and gear 3 give 1 * 1000 * 1.15 = 1150.
        /// </summary>
        protected override void ApplyAccel(float accel, float brake)
        {
            float thrustTorque = 0;
            if (isNitroSlowdown)
            {
                thrustTorque = -m_ReverseTorque * 1.2f;
            }
            else if (isNitroOn && brake == 0)
            {
                if (accel < 0)
                {
                    thrustTorque = (accel) * (m_ReverseTorque * 0.5f);
                }
                else
                {
                    thrustTorque = currentTorque * 0.5f;
                }
            }
            else if (accel > 0)
            {
                thrustTorque = accel * (currentTorque * 0.5f) * (1 + currentGearCount * 0.05f);
            }
            else if (accel < 0)
            {
                thrustTorque = accel * (m_ReverseTorque * 0.5f);
            }

            // The average rpm of all four colliders is compared with the cutoff, and at or above
            // it thrust is zeroed on every wheel this frame.
            float m_Rpm = (m_WheelColliders[0].rpm + m_WheelColliders[1].rpm
                + m_WheelColliders[2].rpm + m_WheelColliders[3].rpm)/4.0f;
            float m_TempRpm = rpmLimit + (isNitroOn ? m_NitroRpmLimit : 0.0f);

            if(m_Rpm >= m_TempRpm)
            {
                thrustTorque = 0;
            }

            for (int i = 0; i < 4; i++)
            {
                m_WheelColliders[i].motorTorque = thrustTorque;
            }
        }
        /// <summary>
        /// The velocity magnitude in m/s is converted to the display unit: times 2.2369363 (m/s to
        /// mph) when m_SpeedType is 0, otherwise times 3.6 (km/h). When it exceeds the cap,
        /// velocity is rescaled to exactly the cap along its current direction. During slowdown the
        /// cap stays at m_MaxSpeed + m_NitroTopSpeed even though NitroOff has already lowered
        /// mMaxSpeed, so the reverse thrust from ApplyAccel brings the speed down instead of a
        /// velocity snap. For example, a 100 km/h cap is 100 / 3.6 = 27.78 m/s.
        /// </summary>
        protected override void CapSpeed()
        {
            float speed = m_Rigidbody.velocity.magnitude;
            if (isNitroSlowdown)
            {
                if ((int)m_SpeedType == 0)
                {
                    speed *= 2.2369363f;

                    if (speed > m_MaxSpeed + m_NitroTopSpeed)
                    {
                        m_Rigidbody.velocity = ((m_MaxSpeed + m_NitroTopSpeed) / 2.2369363f) * m_Rigidbody.velocity.normalized;
                    }
                }
                else
                {
                    speed *= 3.6f;
                    if (speed > (m_MaxSpeed + m_NitroTopSpeed))
                    {
                        m_Rigidbody.velocity = ((m_MaxSpeed + m_NitroTopSpeed) / 3.6f) * m_Rigidbody.velocity.normalized;
                    }
                }
            }
            else
            {
                if ((int)m_SpeedType == 0)
                {
                    speed *= 2.2369363f;

                    if (speed > mMaxSpeed)
                    {
                        m_Rigidbody.velocity = (mMaxSpeed / 2.2369363f) * m_Rigidbody.velocity.normalized;
                    }
                }
                else
                {
                    speed *= 3.6f;
                    if (speed > mMaxSpeed)
                    {
                        m_Rigidbody.velocity = (mMaxSpeed / 3.6f) * m_Rigidbody.velocity.normalized;
                    }
                }
            }
        }
        /// <summary>
        /// Called from Awake only when the test flag is set; it strips "(Clone)" so the names match
        /// the objects that LinkObject looks up.
        /// </summary>
        protected override void ChangeObjectName()
        {
            m_RootNitroEffectName = m_RootNitroEffectName.Replace("(Clone)", string.Empty);
            m_NitroEffectName = m_NitroEffectName.Replace("(Clone)", string.Empty);
        }
        /// <summary>
        /// Each wheel collider paired with an entry of m_WheelEffects is checked in turn, and
        /// m_WheelColliders must be at least that long. Sideways slip above 0.01 is stored in
        /// sidewaysSlip. Slip of magnitude at or past m_DriftRange emits smoke and may start skid
        /// audio, while lower slip stops the audio and ends the skid trail.
        /// </summary>
        protected override void CheckForWheelSpin(float steering)
        {
            for (int i = 0; i < m_WheelEffects.Length; i++)
            {
                WheelHit m_Wheelhit;
                m_WheelColliders[i].GetGroundHit(out m_Wheelhit);

                if(m_Wheelhit.sidewaysSlip > 0.01f)
                {
                    sidewaysSlip[i] = m_Wheelhit.sidewaysSlip;
                }

                if (Mathf.Abs(m_Wheelhit.sidewaysSlip) >= m_DriftRange)
                {
                    // Only wheel 0 feeds the gauge. After 0.17 s of continuous drift, above speed
                    // 90 and with the gauge below full, each frame adds 0.008, so one further
                    // second at 60 fps adds about 0.48.
                    if (i == 0)
                    {
                        checkNitroFillupTime += Time.deltaTime;
                        if (checkNitroFillupTime >= 0.17f && CurrentSpeed > 90.0f && nitroAmount < 1.0f)
                        {
                            nitroAmount += 0.008f;
                            if (nitroAmount > 1.0f)
                            {
                                nitroAmount = 1.0f;
                            }
                        }
                    }
                    m_WheelEffects[i].EmitTyreSmoke();
                    if (!AnySkidSoundPlaying())
                    {
                        m_WheelEffects[i].PlayAudio();
                    }
                    continue;
                }
                else
                {
                    if (i == 0)
                    {
                        checkNitroFillupTime = 0.0f;
                    }
                    if (m_WheelEffects[i].PlayingAudio)
                    {
                        m_WheelEffects[i].StopAudio();
                    }
                    m_WheelEffects[i].EndSkidTrail();
                }
            }
        }
        /// <summary>
        /// Turns the particle objects off and clears isEnableEffect, so Move stops switching them
        /// back on.
        /// </summary>
        public void DisableEffect()
        {
            isEnableEffect = false;

            for (int i = 0; i < m_TireSmoke.Length; i++)
            {
                m_TireSmoke[i].gameObject.SetActive(false);
                m_WingSpark[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Zeroes drive on colliders 0 and 1, restores the front wheel angles saved in Awake and
        /// the body's default pose, then deactivates the car.
        /// </summary>
        public void DisableObject()
        {
            m_WheelColliders[0].motorTorque = 0;
            m_WheelColliders[1].motorTorque = 0;
            m_Wheel[0].eulerAngles = defaultWheelAngle[0];
            m_Wheel[1].eulerAngles = defaultWheelAngle[1];
            m_Body.position = m_DefaultPosition;
            m_Body.eulerAngles = m_DefaultEulerAngle;
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Sets isEnableEffect, and from then on Move shows the particles above speed 10 and hides
        /// them below it.
        /// </summary>
        public void EnableEffect()
        {
            isEnableEffect = true;

            for (int i = 0; i < m_TireSmoke.Length; i++)
            {
                m_TireSmoke[i].gameObject.SetActive(true);
                m_WingSpark[i].gameObject.SetActive(true);
            }
        }
        public void EnableObject()
        {
            gameObject.SetActive(true);
        }
        /// <summary>
        /// Does nothing when the gauge is already full; otherwise it adds the amount and clamps at
        /// 1, so filling 0.3 from 0.9 ends at 1.0.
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
        /// <summary>
        /// Clearing isInitScene lets Move run; until then Move returns immediately.
        /// </summary>
        protected override void InitScene()
        {
            isInitScene = false;
        }
        /// <summary>
        /// Looks up the root by name and then the named child under it, which requires
        /// ChangeObjectName to have run first in test scenes. Incrementing CurrentLinkObjectCount
        /// counts this object as linked.
        /// </summary>
        protected override void LinkObject()
        {
            Transform mRootNitroEffect = GameObject.Find(m_RootNitroEffectName).transform;
            mNitroEffect = FindChild(mRootNitroEffect, mRootNitroEffect.childCount, m_NitroEffectName).gameObject;

            GlobalInstance.Instance.CurrentLinkObjectCount++;
        }
        /// <summary>
        /// Does nothing until InitScene has cleared isInitScene.
        /// </summary>
        public override void Move(float steering, float accel, float handBrake)
        {
            if (isInitScene)
                return;

            for (int i = 0; i < m_WheelColliders.Length; i++)
            {
                Quaternion mColider_Quaternion;
                Vector3 mColider_Position;
                m_WheelColliders[i].GetWorldPose(out mColider_Position, out mColider_Quaternion);
                // Only the first two wheel meshes are moved to their colliders' world pose.
                if (i == 0 || i == 1)
                {
                    m_Wheel[i].transform.position = mColider_Position;
                    m_Wheel[i].transform.rotation = mColider_Quaternion;
                }
            }

            // Drag only switches between exactly 0.1 (driving) and 0.3 (coasting). Any other
            // value, such as the 1.3 set by a guard-rail hit, is left alone until ResetDrag
            // restores 0.1.
            if (accel == 0.0f && handBrake == 0.0f && m_Rigidbody.drag == 0.1f)
            {
                m_Rigidbody.drag = 0.3f;
            }
            else if (accel != 0.0f || handBrake != 0.0f)
            {
                if (m_Rigidbody.drag == 0.3f)
                {
                    m_Rigidbody.drag = 0.1f;
                }
            }

            // Nitro forces full throttle and cuts steering to a tenth of the input, before the
            // clamps below.
            if (isNitroOn)
            {
                accel = 1.0f;
                steering *= 0.1f;
            }

            // Any handbrake input zeroes acceleration, so braking and thrust are never combined in
            // ApplyAccel.
            accel = (handBrake == 0.0f) ? Mathf.Clamp(accel, -1.0f, 1.0f) : 0.0f;
            steering = Mathf.Clamp(steering, -1.0f, 1.0f);
            handBrake = Mathf.Clamp(handBrake, 0.0f, 1.0f);

            // CapSpeed runs right after ApplyAccel so this frame's speed limit sees the new
            // thrust, and TractionControl runs last using the slip produced by this frame's
            // torque.
            CalculateSteerAngle(steering);
            SteerHelper();
            ApplyAccel(accel, handBrake);
            CapSpeed();
            CalculateRevs();
            GearChanging();
            ApplyBrake(handBrake);
            CheckForWheelSpin(steering);
            TractionControl();

            if (isEnableEffect && CurrentSpeed > 10.0f)
            {
                if (!m_TireSmoke[0].gameObject.activeSelf)
                {
                    m_TireSmoke[0].gameObject.SetActive(true);
                    m_TireSmoke[1].gameObject.SetActive(true);
                    m_WingSpark[0].gameObject.SetActive(true);
                    m_WingSpark[1].gameObject.SetActive(true);
                }

                // Spark size grows with speed: at CurrentSpeed 100 the start size ranges from
                // 0.0055 to 0.0065.
                ParticleSystem.MinMaxCurve mWingSpark_Constant = new ParticleSystem.MinMaxCurve(0.001f + (CurrentSpeed * 0.000045f), CurrentSpeed * 0.000065f);
                float m_Forward_Value = Vector3.Dot(m_Rigidbody.velocity, m_Body.forward);

                // Smoke is pushed against the direction of travel, with more force at higher
                // speed. Moving forward at speed 50 gives a force of -200 on z, and reversing
                // gives +200.
                float m_Dir = m_Forward_Value > 0 ? -100.0f - CurrentSpeed * 2.0f : 100.0f + CurrentSpeed * 2.0f;

                for (int i = 0; i < m_TireSmoke.Length; i++)
                {
                    ParticleSystem.MainModule mWingSpark_Main = m_WingSpark[i].main;
                    mWingSpark_Main.startSize = mWingSpark_Constant;

                    ParticleSystem.ForceOverLifetimeModule mTireSmoke_Force = m_TireSmoke[i].forceOverLifetime;
                    mTireSmoke_Force.zMultiplier = m_Dir;
                }
            }
            else if (m_TireSmoke[0].gameObject.activeSelf)
            {
                for (int i = 0; i < m_TireSmoke.Length; i++)
                {
                    m_TireSmoke[i].gameObject.SetActive(false);
                    m_WingSpark[i].gameObject.SetActive(false);
                }
            }

            // Draining happens after the physics steps. When the gauge runs out it is clamped to 0
            // and NitroOff starts the slowdown phase.
            if (isNitroOn)
            {
                nitroAmount -= Time.deltaTime * m_NitroTimeRatio;

                if (nitroTime < 1.0f)
                {
                    nitroTime += Time.deltaTime;
                    if (nitroTime > 1.0f)
                    {
                        nitroTime = 1.0f;
                    }
                }

                if (nitroAmount <= 0.0f)
                {
                    nitroAmount = 0.0f;
                    NitroOff();
                }
            }
            else if (isNitroSlowdown && CurrentSpeed <= mMaxSpeed)
            {
                isNitroSlowdown = false;
            }
        }
        /// <summary>
        /// Ignored when nitro is not on. Otherwise it restores the base torque ceiling and speed
        /// cap, clears the nitro gears and hides the effect, and sets isNitroSlowdown so ApplyAccel
        /// brakes the car back under the cap.
        /// </summary>
        public void NitroOff()
        {
            if (!isNitroOn)
                return;

            fullTorque = m_FullTorqueOverAllWheels;
            isNitroOn = false;
            isNitroSlowdown = true;
            mMaxSpeed = m_MaxSpeed;
            noOfNitroGears = 0;
            nitroTime = 0.0f;
            isNitroOn = false;

            mNitroEffect.SetActive(false);
        }
        /// <summary>
        /// Refused when the gauge is exactly 0 or nitro is already on. Otherwise it raises the
        /// speed cap and torque ceiling by the nitro amounts (100 and 8000 by default) and reports
        /// 2 nitro gears.
        /// </summary>
        public void NitroOn()
        {
            if (nitroAmount == 0.0f || isNitroOn)
                return;

            noOfNitroGears = 2;

            mMaxSpeed = m_MaxSpeed + m_NitroTopSpeed;
            fullTorque = m_FullTorqueOverAllWheels + m_NitroFullTorque;
            nitroTime = 0.0f;
            isNitroOn = true;
            isNitroSlowdown = false;

            mNitroEffect.SetActive(true);
            m_BoostSound.Play();
        }

        /// <summary>
        /// A guard-rail hit applies heavy drag and angular drag for 0.2 s. isChangeDrag blocks
        /// further hits from restarting the timer until ResetDrag runs.
        /// </summary>
        private void OnCollisionEnter(Collision other)
        {
            if (other.collider.tag.Equals("GuardRail") && !isChangeDrag)
            {
                isChangeDrag = true;
                m_Rigidbody.angularDrag = 45.0f;
                m_Rigidbody.drag = 1.3f;
                Invoke("ResetDrag", 0.2f);
            }
        }
        private void OnCollisionExit(Collision other)
        {

        }

        public void OnGuardRailCollisionEnter()
        {
            Debug.Log("1.OnCollisionEnter");
        }

        public void OnGuardRailCollisionExit()
        {
            Debug.Log("1.OnGuardRailCollisionExit");
        }

        /// <summary>
        /// Restores drag to 0.1, the driving value that Move's idle-drag toggle recognises.
        /// </summary>
        private void ResetDrag()
        {
            isChangeDrag = false;
            m_Rigidbody.angularDrag = 0.5f;
            m_Rigidbody.drag = 0.1f;
        }

        /// <summary>
        /// Passes each wheel's forward slip to AdjustTorque, so currentTorque is adjusted once per
        /// wheel collider each frame.
        /// </summary>
        private void TractionControl()
        {
            WheelHit mWheelhit;
            for(int i = 0 ; i< m_WheelColliders.Length ; i++)
            {
                m_WheelColliders[i].GetGroundHit(out mWheelhit);
                AdjustTorque(mWheelhit.forwardSlip);
            }
        }
    }
}
