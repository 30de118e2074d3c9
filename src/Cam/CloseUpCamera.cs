/*
 * Moves a camera to follow either a car or a drone, widening its field of view while the followed
 * object's nitro is on. Awake may strip "(Clone)" from the configured names, stores the camera's
 * starting pose and field of view, and starts the inherited WaitLoading coroutine. LinkObject
 * finds the car and its view child, then the drone chosen in the global settings and its first-
 * and third-person view children, and raises the global linked-object count. The two Follow
 * methods take a time step from the caller and share the nitro fields, so a boost's FOV state
 * carries over if the caller switches targets mid-boost.
 */
using Common;
using Control;
using UnityEngine;

namespace Cam
{
    public class CloseUpCamera : SceneWithAsset
    {
        // Member Variable Area
        // ==================================================
        // 카메라
        [Header("Camera")]
        [SerializeField]
        private Transform m_CameraBody;						// 카메라
        [SerializeField]
        private Camera m_Camera;							// 카메라 컴포넌트

        // 차량
        [Header("Car")]
        [SerializeField]
        private string m_CarName;							// 차량 오브젝트(Test Scene 상의 차량 이름)
        [SerializeField]
        private string m_CarViewName;						// 차량 시점 오브젝트(Test Scene 상의 차량 시점 이름)
        /// <summary>
        /// Direct child of the car whose name matches m_CarViewName; FollowTargetCar moves toward
        /// its position and turns to its forward.
        /// </summary>
        private Transform mCarView;							// 차량 시점
        private WhiteCityCarControl mCarControl;			// 차량 제어 스크립트

        // 비행
        [Header("Flight")]
        [SerializeField]
        private string m_LorvovanFlightName;					// 첫 번째 드론 비행 탑승 오브젝트(Test Scene 상의 비행 오브젝트)
        [SerializeField]
        private string m_LightroneName;						// 라이트론 비행 탑승 오브젝트(Test Scene 상의 라이트론 비행 오브젝트)
        [SerializeField]
        private string m_FlightFirstViewName;				// 1인칭 비행 시점 오브젝트(Test Scene 상의 1인칭 비행 시점 오브젝트)
        [SerializeField]
        private string m_FlightThirdViewName;				// 3인칭 비행 시점 오브젝트(Test Scene 상의 3인칭 비행 시점 오브젝트)
        /// <summary>
        /// Set in LinkObject from the selected drone's children; stays null if no child has the
        /// matching name.
        /// </summary>
        private Transform mFlightView;						// 비행 시점
        private Transform mFlightThirdView;					// 3인칭 비행 시점
        private WhiteCityFlightControl mFlightControl;		// 비행 제어 스크립트

        // 사운드
        [Header("Sound")]
        [SerializeField]
        private AudioListener m_AudioListener;				// 카메라 사운드 리스너

		/// <summary>
		/// FirstView selects the behind-the-view branch of FollowTargetFlight; any other value uses
		/// the third-person offset path.
		/// </summary>
		[SerializeField]
		private CameraView m_CameraView;                    // 타임라인에서 전환을 위함

        // 연산 변수들
        private Vector3 followVelocity;						// 이동 속도
        private Vector3 defaultPosition;					// 기본 위치
        private Vector3 defaultEulerAngle;					// 기본 각도
        private Vector3 carPosition;						// 차량 시점의 위치
        private Vector3 flightViewPosition;					// 비행 시점의 위치
        private Vector3 positionTargetUp;					// 3인칭 비행 시점의 위치 연산
        private Quaternion lastRotation;					// 회전 정보
        private Quaternion flightViewRotation;				// 비행 시점의 각도
        /// <summary>
        /// Starts at zero and eases toward 1 through SmoothDamp, so the car camera's turn rate
        /// ramps up over about m_SmoothTurnTime.
        /// </summary>
        private float currentTurnAmount;					// 현재 회전량
        private float turnSpeedVelocityChange;				// 회전 속도 변화량
        private float defaultFov;							// 기본 Fov
        private float lastFlatAngle;						// 미사용
        /// <summary>
        /// Extra degrees added on top of defaultFov during nitro; it climbs to the nitro maximum,
        /// then settles at half of it.
        /// </summary>
        private float nitroFov;								// 부스터 FOV 값
        /// <summary>
        /// Seconds since the drone's nitro turned on; the drone FOV does not start growing until
        /// this passes 0.35.
        /// </summary>
        private float waitFovTime;							// FOV 연산을 위함
        /// <summary>
        /// Time spent at the peak FOV; after 0.2 seconds the return phase starts.
        /// </summary>
        private float waitNitroReturnTime;					// 기존 FOV로 돌아가는 시간 체크
        private bool isNitroEffect;							// 부스터 사용 여부 체크
        private bool isNitroReturn;							// 부스터 후 기존 FOV로 돌아가는 효과 체크

        /// <summary>
        /// Used only by the third-person drone view: x is how far ahead of the view to look, y the
        /// upward weight of the trailing direction, and z the distance along it.
        /// </summary>
        [SerializeField]
        private Vector3 Offset = new Vector3(10, 0.5f, 10);
        [SerializeField]
        private float m_DriveSpeedFactor = 2f;				// 차량 시점 이동 속도 팩터
        [SerializeField]
        private float m_FlightSpeedFactor = 3.5f;			// 비행 시점 이동 속도 팩터
        [SerializeField]
        private float m_DriveRollSpeed = 0.2f;				// 차량 시점 회전 속도(진행 차량 Forward)
        [SerializeField]
        private float m_DriveTurnSpeed = 1f;				// 차량 시점 회전 속도(카메라 항상 전방 바라봄)
        [SerializeField]
        private float m_FlightFirstViewTurnSpeed = 1f;      // 비행 1인칭 시점 회전 속도
        [SerializeField]
        private float m_FlightThirdViewTurnSpeed = 1f;		// 비행 3인칭 시점 회전 속도
        [SerializeField]
        private float m_SmoothTurnTime = 0.2f;				// 회전을 위한 시간
        [SerializeField]
        private float m_DriveNitroFov = 30f;				// 차량 부스터 FOV
        [SerializeField]
        private float m_FlightNitroFov = 10f;				// 비행 부스터 FOV
        /// <summary>
        /// Horizontal distance the first-person drone camera keeps behind the view point.
        /// </summary>
        [SerializeField]
        private float m_FlightViewDistance = 8f;			// 비행 시점과의 거리

        /// <summary>
        /// Up vector for the car camera's look rotation; each call slerps it toward the car view's
        /// up, or snaps it to world up when m_DriveRollSpeed is zero or less.
        /// </summary>
        private Vector3 m_RollUp = Vector3.up;				// 회전 방향
        // ==================================================

        // Member Method Area
        // ==================================================
        // Unity Event
        // ==================================================
        private void Awake()
        {
            // Needs an active object named "Test Scene" with a TestScene component. When its test
            // flag is set, the names lose "(Clone)" before anything searches for them.
            TestScene testScene = GameObject.Find("Test Scene").GetComponent<TestScene>();
            if (testScene.m_Test)
                ChangeObjectName();

            // The starting pose is kept for ResetPosition, and defaultFov is the base that every
            // nitro FOV is added to.
            defaultPosition = m_CameraBody.position;
            defaultEulerAngle = m_CameraBody.eulerAngles;
            defaultFov = m_Camera.fieldOfView;
            StartCoroutine(WaitLoading(true));
        }
        // ==================================================

        // Override Method
        // ==================================================
        protected override void ChangeObjectName()
        {
            // Example: "Car(Clone)" becomes "Car", so GameObject.Find then looks for the plain
            // name.
            m_CarName = m_CarName.Replace("(Clone)", string.Empty);
            m_CarViewName = m_CarViewName.Replace("(Clone)", string.Empty);
            m_LorvovanFlightName = m_LorvovanFlightName.Replace("(Clone)", string.Empty);
            m_LightroneName = m_LightroneName.Replace("(Clone)", string.Empty);
            m_FlightFirstViewName = m_FlightFirstViewName.Replace("(Clone)", string.Empty);
            m_FlightThirdViewName = m_FlightThirdViewName.Replace("(Clone)", string.Empty);
        }

        protected override void LinkObject()
        {
            // GameObject.Find returns null when no active object has this name, and reading
            // transform on that result throws.
            Transform linked_car = GameObject.Find(m_CarName).transform;
            mCarControl = linked_car.GetComponent<WhiteCityCarControl>();

            // Only direct children are searched, and the first match wins.
            for (int t = 0; t < linked_car.childCount; t++)
            {
                Transform child = linked_car.GetChild(t);
                if (child.name.Equals(m_CarViewName))
                {
                    mCarView = child;
                    break;
                }
            }

            GameObject lorvovanView = GameObject.Find(m_LorvovanFlightName);
            GameObject lightroneView = GameObject.Find(m_LightroneName);
            Transform linked_flight = null;
            // Only the drone matching the global selection is linked; any value other than
            // Lorvovan uses the Lightrone object.
            if (Global.GlobalInstance.Instance.SelectDrone == Global.DroneType.Lorvovan)
            {
                linked_flight = lorvovanView.transform;
                mFlightControl = lorvovanView.GetComponent<WhiteCityFlightControl>();
            }
            else
            {
                linked_flight = lightroneView.transform;
                mFlightControl = lightroneView.GetComponent<WhiteCityFlightControl>();
            }
            if (linked_flight != null)
            {
                // Children are not searched after a match, so if two share a name the last one is
                // kept.
                for (int t = 0; t < linked_flight.childCount; t++)
                {
                    Transform child = linked_flight.GetChild(t);
                    if (child.name.Equals(m_FlightFirstViewName))
                    {
                        mFlightView = child;
                    }
                    else if (child.name.Equals(m_FlightThirdViewName))
                    {
                        mFlightThirdView = child;
                    }
                }
            }

            // Each completed call adds one to the shared count in the global instance.
            Global.GlobalInstance.Instance.CurrentLinkObjectCount++;
        }
        // ==================================================

        // Member Method
        // ==================================================
        public void DisableCamera()
        {
            m_Camera.enabled = false;
            m_AudioListener.enabled = false;
        }

        public void EnableCamera()
        {
            m_Camera.enabled = true;
            m_AudioListener.enabled = true;
        }

        public void FollowTargetCar(float deltaTime)
        {
            // During nitro the FOV rises at 100 degrees per second to m_DriveNitroFov, holds for
            // 0.2 seconds, then falls at 20 per second to half of it and stays there. Example with
            // the default 30: the peak is reached after 0.3 s, and the drop to 15 takes 0.75 s.
            if (mCarControl.OnNitro)
            {
                isNitroEffect = true;

                if (isNitroReturn)
                {
                    if (nitroFov > m_DriveNitroFov * 0.5f)
                    {
                        nitroFov -= deltaTime * 20f;
                        if (nitroFov < m_DriveNitroFov * 0.5f)
                            nitroFov = m_DriveNitroFov * 0.5f;
                    }
                }
                else
                {
                    if (nitroFov < m_DriveNitroFov)
                    {
                        nitroFov += deltaTime * 100f;
                        if (nitroFov >= m_DriveNitroFov)
                        {
                            waitNitroReturnTime = 0f;
                            nitroFov = m_DriveNitroFov;
                        }
                    }
					else if (isNitroReturn == false)
                    {
                        waitNitroReturnTime += deltaTime;
                        if (waitNitroReturnTime >= 0.2f)
                        {
                            isNitroReturn = true;
                            waitNitroReturnTime = 0f;
                        }
                    }
                }
                m_Camera.fieldOfView = defaultFov + nitroFov;
            }
            else
            {
                // After nitro ends, the FOV steps down 0.5 degrees per call, not scaled by
                // deltaTime. All nitro state is then cleared, so the next boost starts from zero.
                if (isNitroEffect)
                {
                    if (m_Camera.fieldOfView > defaultFov)
                    {
                        m_Camera.fieldOfView -= 0.5f;
                        nitroFov -= 0.5f;

                        if (m_Camera.fieldOfView <= defaultFov)
                        {
                            isNitroReturn = false;
                            isNitroEffect = false;
                            m_Camera.fieldOfView = defaultFov;
                            nitroFov = 0f;
                        }
                    }
                    else
                    {
                        isNitroReturn = false;
                        isNitroEffect = false;
                        m_Camera.fieldOfView = defaultFov;
                        nitroFov = 0f;
                    }
                }
            }

            // The camera aims along the car view's forward, using m_RollUp as up, so it tilts with
            // the car as the roll vector catches up.
            Vector3 newTurnAmount = mCarView.forward;
            Vector3 newRollUp = mCarView.up;
            Quaternion targetLookRotaion = Quaternion.LookRotation(newTurnAmount, m_RollUp);

            currentTurnAmount = Mathf.SmoothDamp(currentTurnAmount, 1, ref turnSpeedVelocityChange, m_SmoothTurnTime);
            m_RollUp = m_DriveRollSpeed > 0 ? Vector3.Slerp(m_RollUp, newRollUp, m_DriveRollSpeed * deltaTime) : Vector3.up;

            // Lerping by factor times deltaTime covers a fixed share of the remaining gap each
            // call; with factor 2 and a 0.02 s step that is 4 percent. Lerp clamps the fraction,
            // so a very large step lands exactly on the target.
            m_CameraBody.position = Vector3.Lerp(
                m_CameraBody.position,
                mCarView.position,
                m_DriveSpeedFactor * deltaTime);

            // The turn rate is scaled by currentTurnAmount, so it is near zero on the first calls
            // and reaches m_DriveTurnSpeed as the damped value nears 1.
            m_CameraBody.rotation = Quaternion.Lerp(
                m_CameraBody.rotation,
                targetLookRotaion,
                m_DriveTurnSpeed * currentTurnAmount * deltaTime);
        }

        public void FollowTargetFlight(float deltaTime)
        {
            // Uses the same FOV phases as the car, with the drone's nitro limit, except that
            // growth waits until waitFovTime exceeds 0.35 seconds.
            if (mFlightControl.OnNitro)
            {
                isNitroEffect = true;

                if (isNitroReturn)
                {
                    if (nitroFov > m_FlightNitroFov * 0.5f)
                    {
                        nitroFov -= deltaTime * 20f;
                        if (nitroFov < m_FlightNitroFov * 0.5f)
                            nitroFov = m_FlightNitroFov * 0.5f;
                    }
                }
                else
                {
                    // Advances by Time.deltaTime rather than the passed step, so this delay
                    // follows frame time whatever step the caller passes.
                    waitFovTime += Time.deltaTime;
                    //FOV 연산 시간을 0.35초로 고정한 이유는 시퀀스에서 0.36초에서 0.45초까지 부스터를 사용하기 때문
                    if (nitroFov < m_FlightNitroFov && waitFovTime > 0.35f)
                    {
                        nitroFov += deltaTime * 100f;
                        if (nitroFov >= m_FlightNitroFov)
                        {
                            waitNitroReturnTime = 0f;
                            nitroFov = m_FlightNitroFov;
                        }
                    }
					else if (isNitroReturn == false && waitFovTime > 0.35f)
                    {
                        waitNitroReturnTime += deltaTime;
                        if (waitNitroReturnTime >= 0.2f)
                        {
                            isNitroReturn = true;
                            waitNitroReturnTime = 0f;
                        }
                    }
                }
                m_Camera.fieldOfView = defaultFov + nitroFov;
            }
            else
            {
                if (isNitroEffect)
                {
                    if (m_Camera.fieldOfView > defaultFov)
                    {
                        // Steps back 0.2 degrees per call, more slowly than the car's 0.5.
                        // Clearing waitFovTime makes the next boost wait 0.35 seconds again.
                        m_Camera.fieldOfView -= 0.2f;
                        nitroFov -= 0.2f;

                        if (m_Camera.fieldOfView <= defaultFov)
                        {
                            isNitroReturn = false;
                            isNitroEffect = false;
                            m_Camera.fieldOfView = defaultFov;
                            nitroFov = 0f;
                            waitFovTime = 0f;
                        }
                    }
                    else
                    {
                        isNitroReturn = false;
                        isNitroEffect = false;
                        m_Camera.fieldOfView = defaultFov;
                        nitroFov = 0f;
                        waitFovTime = 0f;
                    }
                }
            }

            if (m_CameraView == CameraView.FirstView)
            {
                var flyAngle = (mFlightView.eulerAngles.y > 180) ? mFlightView.eulerAngles.y - 360 : mFlightView.eulerAngles.y;

                // Places the camera m_FlightViewDistance behind the view on the horizontal plane,
                // at the view's height. Example: yaw 90 with distance 8 moves it 8 units toward
                // negative x.
                flightViewPosition = new Vector3(
                     mFlightView.position.x - Mathf.Sin(flyAngle * Mathf.Deg2Rad) * m_FlightViewDistance,
                     mFlightView.position.y,
                    mFlightView.position.z - Mathf.Cos(flyAngle * Mathf.Deg2Rad) * m_FlightViewDistance);

                // The rotation copies the view's full rotation, including pitch and roll, while
                // the position uses only its yaw.
                flightViewRotation = mFlightView.rotation;

                m_CameraBody.position = Vector3.Lerp(
                    m_CameraBody.position,
                    flightViewPosition,
                    m_FlightSpeedFactor * deltaTime);

                m_CameraBody.rotation = Quaternion.Lerp(
                    m_CameraBody.rotation,
                    flightViewRotation,
                    m_FlightFirstViewTurnSpeed * deltaTime);
            }
            else
            {
                // The trailing direction is the view's backward plus Offset.y times its up,
                // blended toward its new value each call. It is not normalized, so with Offset.y
                // 0.5 its length is about 1.12 and Offset.z 10 puts the camera about 11.2 units
                // away.
                positionTargetUp = Vector3.Lerp(positionTargetUp, -mFlightThirdView.forward + mFlightThirdView.up * Offset.y, Time.fixedDeltaTime * m_FlightThirdViewTurnSpeed);
                Vector3 targetPosition = mFlightThirdView.position + positionTargetUp * Offset.z;
                float dis = Vector3.Distance(targetPosition, m_CameraBody.position);
                // The lerp fraction grows with the distance to the target, so a camera far behind
                // catches up quickly and one close by barely moves. Both lerps step by
                // Time.fixedDeltaTime, not by the passed step.
                m_CameraBody.position = Vector3.Lerp(m_CameraBody.position, targetPosition, Time.fixedDeltaTime * (dis * m_FlightSpeedFactor));
                // Looks at a point Offset.x units ahead of the view along its forward, not at the
                // view itself.
                m_CameraBody.LookAt(mFlightThirdView.position + mFlightThirdView.forward * Offset.x);
            }
        }

        /// <summary>
        /// Restores the pose captured in Awake; the field of view is left as it is.
        /// </summary>
        private void ResetPosition()
        {
            m_CameraBody.position = defaultPosition;
            m_CameraBody.eulerAngles = defaultEulerAngle;
        }
        // ==================================================
        // ==================================================
    }
}
