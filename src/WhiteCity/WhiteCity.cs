/*
 * Runs one race scene in which the player either drives a car or flies a drone along a course of
 * checkpoints, candies and, in flight mode, stars and guide lines. The course is one of three,
 * chosen at random unless the race is being retried. Once InitScene finishes, either the
 * ready-camera preview (ProcessReadyCamrea) or RestartRace runs; both go through InitRace to the
 * ProcessCount countdown, which starts the game manager's timer and the music. During play,
 * FixedUpdate sends controller or touch-pad input to the active vehicle, and LateUpdate refreshes
 * the speed digits, the nitro gauge and the camera view. Checkpoints, candies and stars call
 * OnPassCheckPoint, OnGetCandy and OnGetStar, and the manager's gameover callback runs
 * ProcessGameover. Mode, camera, controller, drone choice, candy count and the retry flag are
 * shared through GlobalInstance.
 */
using Cam;
using Common;
using Control;
using Controller;
using Global;
using Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CameraType = Global.CameraType;

namespace WhiteCity
{
    /// <summary>
    /// Overrides LinkObject, InitScene and ChangeObjectName from SceneWithAsset. FixedUpdate and
    /// LateUpdate do nothing while the inherited isInitScene flag is set, and InitScene clears that
    /// flag as its last step.
    /// </summary>
    public class WhiteCity : SceneWithAsset
    {
        #region Enum

        /// <summary>
        /// Members index m_EffectClip through PlaySound, so the clips in that inspector array must
        /// be in this order; Clip_Max only marks the count and is never played.
        /// </summary>
        private enum EffectClip
        {
            Clip_Countdown = 0,
            Clip_Start,
            Clip_GameOver,
            Clip_Clear,
            Clip_CheckPoint,
            Clip_Candy,
            Clip_TimeAlert,
            Clip_Max
        }

        #endregion

        /// <summary>
        /// These names are matched against the direct children of the object named m_RootCameraName
        /// in LinkObject; a child whose name matches none of them is ignored.
        /// </summary>
        [Header("Camera")]
        [SerializeField] private string m_RootCameraName;
        [SerializeField] private string m_ReadyCameraName;
        [SerializeField] private string m_FirstCameraName;
        [SerializeField] private string m_ThirdCameraName;
        [SerializeField] private string m_UICameraName;

        /// <summary>
        /// Preview camera for the course fly-over before a fresh race: its Animator gets a "Drive"
        /// or "Flight" trigger, and InitRace switches it off for the race itself.
        /// </summary>
        private Transform mReadyCamera = null;
        private CloseUpCamera mFirstCamera = null;
        private CloseUpCamera mThirdCamera = null;
        private Camera mUICamera = null;
        /// <summary>
        /// Taken from the same child as the UI camera; every path that turns nitro on also calls
        /// EnableEffect on it.
        /// </summary>
        private Etc.RippleEffect mCameraRippleEffect = null;

        [Header("Car")]
        [SerializeField] private string m_CarName;

        /// <summary>
        /// Besides being driven, the car's transform is the target handed to every candy in drive
        /// mode.
        /// </summary>
        private GameObject mCar = null;
        private WhiteCityCarControl mCarControl = null;
        private CarAudio mCarAudio = null;

        [Header("Flight")]
        [SerializeField] private string m_LorvovanFlightName;
        [SerializeField] private string m_LightroneName;

        private GameObject mLorvovanFlightObject = null;
        private GameObject mLightroneObject = null;
        /// <summary>
        /// Set in LinkObject to whichever of the two drone objects matches
        /// GlobalInstance.SelectDrone. mFlightBody, its transform, is the centre of the star
        /// overlap check and the target handed to candies and stars in flight mode.
        /// </summary>
        private GameObject mFlight = null;
        private Transform mFlightBody = null;
        private WhiteCityFlightControl mFlightControl = null;

        [Header("Collider")]
        [SerializeField] private string m_RootColliderName;
        [SerializeField] private string m_DriveColliderName;
        /// <summary>
        /// Only entries 0 and 1 are read, both in ChangeObjectName and in LinkObject, so at least
        /// two names are needed.
        /// </summary>
        [SerializeField] private string[] m_FlightColliderName;

        private GameObject mDriveCollider = null;
        /// <summary>
        /// Holds the two colliders named by m_FlightColliderName; InitRace turns both on in flight
        /// mode and off in drive mode, the reverse of mDriveCollider.
        /// </summary>
        private GameObject[] mFlightCollider = new GameObject[2];

        [Header("Race Object")]
        [SerializeField] private string m_RootDriveCheckPointName;
        [SerializeField] private string m_RootFlightCheckPointName;
        [SerializeField] private string m_StartPointName;
        [SerializeField] private string m_FinishPointName;
        [SerializeField] private string m_RootSignArrowName;
        [SerializeField] private string m_CandyName;
        [SerializeField] private string m_RootStarName;
        [SerializeField] private string m_RootGuideLineName;

        private GameObject mDriveRootCheckPoint = null;
        private GameObject mFlightRootCheckPoint = null;
        /// <summary>
        /// One entry per child of the checkpoint root, in child order. InitCheckPoint fills entry
        /// i-1 from data entry i, and UpdateCheckPoint selects entries by their CheckPointNum, not
        /// by position.
        /// </summary>
        private RaceCheckPoint[] mDriveCheckPoint = null;
        private RaceCheckPoint[] mFlightCheckPoint = null;
        private RaceCheckPoint mStartPoint = null;
        private RaceCheckPoint mFinishPoint = null;
        /// <summary>
        /// Fixed at 36 slots. LinkObject fills them in order across the children of every group
        /// under the sign-arrow root, and the rotation and height loops visit all 36, so the scene
        /// must supply exactly 36 arrows.
        /// </summary>
        private SignArrow[] mSignArrow = new SignArrow[36];
        private CandyItem[] mCandy = null;
        private Transform mRootStar = null;
        /// <summary>
        /// One StarObject per child of the star root, indexed by checkpoint number. Groups 0 and 1
        /// start visible, and UpdateStarObject reveals group n after checkpoint n-1 is passed.
        /// </summary>
        private StarObject[] mStarItems = null;
        private GameObject[] mGuideLineObject = null;
        private GuideLine[] mGuideLines = null;
        private int[,,] guideLinePack = new int[,,]
        {
            {{ 0, -1, -1, -1}, { 1,  2, -1, -1}, { 3,  4, -1, -1}, { 5, -1, -1, -1}, { 6,  7, -1, -1}, { 8,  9, -1, -1}, {10, 11, -1, -1}, {12, 13, 14, -1}, {15, -1, -1, -1}, {16, 17, -1, -1}, {18, 19, 20, -1}},
            {{ 0,  1, -1, -1}, { 2,  3, -1, -1}, { 4,  5,  6, -1}, { 7, -1, -1, -1}, { 8,  9, -1, -1}, {10, 11, -1, -1}, {12, 13, -1, -1}, {14, 15, -1, -1}, {16, 17, 18, -1}, {19, 20, -1, -1}, {21, 22, -1, -1}},
            {{ 0, -1, -1, -1}, { 1,  2,  3,  4}, { 5,  6,  7, -1}, { 8,  9, -1, -1}, {10, 11, 12, -1}, {13, 14, 15, -1}, {16, 17, -1, -1}, {18, 19, 20, -1}, {21, 22, 23, -1}, {24, 25, 26, -1}, {27, 28, 29, -1}},
        };

        [Header("Menu")]
        [SerializeField] private GameObject m_MenuUI;
        [SerializeField] private WhiteCityTouchPad m_TouchPad;
        [SerializeField] private FadeScreen m_FadeScreen;
        [SerializeField] private Button m_ButtonCamera;
        [SerializeField] private Button m_ButtonMenu;

        [Header("UI Speed")]
        [SerializeField] private GameObject m_GearRoot;
        [SerializeField] private GameObject m_SpeedTextRoot;
        [SerializeField] private Image m_SpeedHundred;
        [SerializeField] private Image m_SpeedTen;
        [SerializeField] private Image m_SpeedOne;
        [SerializeField] private Image m_SpeedGauge;
        [SerializeField] private Image m_GearCount;
        [SerializeField] private GameObject m_GearBox;

        [Header("UI Result")]
        [SerializeField] private GameObject m_ResultPopup = null;
        [SerializeField] private Image m_StartCount = null;
        [SerializeField] private Image m_CandyIcon = null;
        [SerializeField] private Image m_CandyTen = null;
        [SerializeField] private Image m_CandyOne = null;
        [SerializeField] private GameObject[] m_NewFireWork = null;

        [Header("UI Time")]
        [SerializeField] private GameObject m_TextNewRecord;
        [SerializeField] private Image m_ResultTimeMinOne = null;
        [SerializeField] private Image m_ResultTimeSecTen = null;
        [SerializeField] private Image m_ResultTimeSecOne = null;
        [SerializeField] private Image m_ResultTimeMilliHundred = null;
        [SerializeField] private Image m_ResultTimeMilliTen = null;
        [SerializeField] private Image m_ResultTimeMilliOne = null;
        [SerializeField] private Image m_ResultCandyTen = null;
        [SerializeField] private Image m_ResultCandyOne = null;

        [Header("UI Nitro")]
        [SerializeField] private GameObject m_NitroFullBG = null;
        /// <summary>
        /// Several images of the same gauge; AnimateNitroGauge shows one at a time in rotation and
        /// gives all of them the same fillAmount.
        /// </summary>
        [SerializeField] private Image[] m_NitroGauge;
        [SerializeField] private GameObject[] m_NitroLighting;
        [SerializeField] private GameObject[] m_ButtonNitroNormal;
        [SerializeField] private GameObject[] m_ButtonNitroActive;
        [SerializeField] private Image[] m_ButtonNitro;

        [Header("UI GameOver")]
        [SerializeField] private GameObject m_GameOverUI = null;
        /// <summary>
        /// ProcessGameover flips these in one at a time and counts to eight, so all eight entries
        /// must be assigned; InitScene resets their rotation to zero.
        /// </summary>
        [SerializeField] private Transform[] m_TextGameover = new Transform[8];
        [SerializeField] private GameObject[] m_ButtonGameover = null;

        [Header("UI Number")]
        [SerializeField] private Sprite[] m_WhiteNumber;

        [Header("Etc")]
        [SerializeField] Canvas m_Canvas = null;
        [SerializeField] private WhiteCityManager m_GameManager;
        [SerializeField] private CheckPointManager m_CheckPointManager;

        [Header("Audio")]
        [SerializeField] private AudioSource m_BGM = null;
        [SerializeField] private AudioSource m_EffectAudio = null;
        [SerializeField] private AudioClip[] m_BGMClip = null;
        [SerializeField] private AudioClip[] m_EffectClip = null;

        /// <summary>
        /// Compared with GlobalInstance.CurrentCamera on each LateUpdate, so a camera change made
        /// anywhere, including ButtonCamera, is applied exactly once through ChangeCamera.
        /// </summary>
        private CameraType lastCameraType;
        private Vector3 nitroRatingPos;

        private float accel = 0f;
        private float steering = 0f;
        private float handBrake = 0f;
        private float inputThrottle = 0f;
        private float inputYaw = 0f;
        private float inputPitch = 0f;
        private float inputRoll = 0f;
        /// <summary>
        /// nitroAniTime advances the gauge image every 0.15 s and nitroLightingAniTime advances the
        /// lighting every 0.1 s. While the gauge is full, nitroFullAniTime runs back and forth
        /// between 0 and 2 s.
        /// </summary>
        private float nitroAniTime = 0f;
        private float nitroFullAniTime = 0f;
        private float nitroLightingAniTime = 0f;
        private float nitroGauge = 0f;

        /// <summary>
        /// 0, 1 or 2. It is the key into the checkpoint manager's dictionaries, the first index of
        /// guideLinePack, and the index into mGuideLineObject and mGuideLines.
        /// </summary>
        private int courseNumber = 0;
        /// <summary>
        /// The last values drawn, so sprites are reassigned only when a value changes. InitScene
        /// sets lastGearCount to -1 so the first real gear value always differs and gets drawn.
        /// </summary>
        private int lastGearCount = 0;
        private int lastSpeedHundred = 0;
        private int lastSpeedTen;
        private int lastSpeedOne;
        private int nitroGaugeIndex = 0;
        private int nitroLightingIndex = 0;

        /// <summary>
        /// Set at the end of InitRace; until then LateUpdate returns before any HUD work.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// True while the pause menu is open. It stops Escape from reopening the menu and makes
        /// LateUpdate skip all HUD updates.
        /// </summary>
        private bool isEnabledMenu = false;
        private bool nitroAniOn = false;
        private bool nitroFull = false;
        private bool reverseNitroFullAni = false;
        private bool isMoveTitleMenuButton = false;
        /// <summary>
        /// Set when the result popup opens, so a running ProcessGameover ends instead of showing
        /// the game-over text over the results.
        /// </summary>
        private bool isResultPopup = false;

        private void Awake()
        {
            // Caps rendering at 40 frames per second; physics keeps its own fixed step.
            Application.targetFrameRate = 40;
            // A scene object named "Test Scene" with a TestScene component must exist, or Awake
            // throws. When its m_Test flag is set, the configured object names lose their
            // "(Clone)" suffix before LinkObject looks them up.
            TestScene testScene = GameObject.Find("Test Scene").GetComponent<TestScene>();

            if (testScene.m_Test == true)
            {
                ChangeObjectName();
            }

            m_FadeScreen.ScreenOff();
            // Blanks the fade screen before handing off to the inherited loading coroutine.
            StartCoroutine(WaitLoading(true));
        }

        // Use this for initialization
        private void Start()
        {
            // These callbacks let the game manager report game over, the end of loading and the
            // time alert. OnEndLoading is what swaps in the player's own music.
            m_GameManager.gameoverAction = OnGameOver;
            m_GameManager.endLoadingAction = OnEndLoading;
            m_GameManager.timeAlertPlaySoundAction = OnPlayTimeAlertSound;
            // Fills the checkpoint manager's per-course dictionaries, which InitCheckPoint,
            // InitCandyItem, InitStarItem, the sign-arrow methods and ProcessCount then read by
            // courseNumber.
            m_CheckPointManager.LoadCheckPointData();
            m_CheckPointManager.LoadSignArrowData();
            m_CheckPointManager.LoadCandyData();
            m_CheckPointManager.LoadStarData();
            m_GameManager.CheckBGM();
            // The race's own music is clip 0. It loops at 0.65 volume and is not started until the
            // countdown ends.
            m_BGM.clip = m_BGMClip[0];
            m_BGM.loop = true;
            m_BGM.volume = 0.65f;
            // Seeds the camera tracking so LateUpdate does not see a change on its first frame.
            lastCameraType = GlobalInstance.Instance.CurrentCamera;
        }

        private void FixedUpdate()
        {
            if (isInitScene == true)
                return;

            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                // Outside active play the vehicle still gets a Move call each step, with zero
                // input, so it keeps simulating with no throttle or steering.
                if (GlobalInstance.Instance.PlayGame == false || m_GameManager.IsPlay == false)
                {
                    mCarControl.Move(0f, 0f, 0f);
                }
                else
                {
                    if (GlobalInstance.Instance.ControlType == ControllerType.ControlType_DroneFighter)
                    {
                        // On the hardware controller, the left trigger holds the handbrake at full
                        // strength, and the right trigger keeps nitro on for every step it is held
                        // and turns it off on the first step it is released.
                        handBrake = GlobalInstance.Instance.ControllerLeft.isTrigger ? 1f : 0f;

                        if (GlobalInstance.Instance.ControllerRight.isTrigger)
                        {
                            mCarControl.NitroOn();
                            mCameraRippleEffect.EnableEffect();
                        }
                        else
                        {
                            mCarControl.NitroOff();
                        }

                        // Steering comes from the right stick's x axis and throttle from the left
                        // stick's y axis.
                        mCarControl.Move(GlobalInstance.Instance.ControllerRight.x, GlobalInstance.Instance.ControllerLeft.y, handBrake);
                    }
                    else
                    {
                        // Touch control has no handbrake input, so it is zeroed each step.
                        handBrake = 0f;
                        mCarControl.Move(m_TouchPad.RightLever.LeverX, m_TouchPad.LeftLever.LeverY, handBrake);
                    }
                }

                // Both cameras follow the vehicle every physics step, even the disabled one, so
                // switching views causes no jump.
                mFirstCamera.FollowTargetCar(Time.deltaTime);
                mThirdCamera.FollowTargetCar(Time.deltaTime);
            }
            else
            {
                if (GlobalInstance.Instance.PlayGame == false || m_GameManager.IsPlay == false)
                {
                    mFlightControl.Move(0f, 0f, 0f, 0f);
                }
                else
                {
                    if (GlobalInstance.Instance.ControlType == ControllerType.ControlType_DroneFighter)
                    {
                        if (GlobalInstance.Instance.ControllerRight.isTrigger)
                        {
                            mFlightControl.NitroOn();
                            mCameraRippleEffect.EnableEffect();
                        }
                        else
                        {
                            mFlightControl.NitroOff();
                        }

                        inputYaw = GlobalInstance.Instance.ControllerLeft.x;
                        inputPitch = GlobalInstance.Instance.ControllerRight.y;

                        // Left stick x and y, then right stick x and y, are passed straight
                        // through to the four flight axes.
                        mFlightControl.Move(GlobalInstance.Instance.ControllerLeft.x, GlobalInstance.Instance.ControllerLeft.y,
                            GlobalInstance.Instance.ControllerRight.x, GlobalInstance.Instance.ControllerRight.y);
                    }
                    else
                    {
                        // Touch lever values are scaled by 0.01 before use, so a lever reading of
                        // 50 becomes 0.5.
                        mFlightControl.Move(m_TouchPad.LeftLever.LeverX * 0.01f, m_TouchPad.LeftLever.LeverY * 0.01f,
                            m_TouchPad.RightLever.LeverX * 0.01f, m_TouchPad.RightLever.LeverY * 0.01f);
                    }
                }

                mFirstCamera.FollowTargetFlight(Time.deltaTime);
                mThirdCamera.FollowTargetFlight(Time.deltaTime);
            }
        }

        private void LateUpdate()
        {
            if (isInitScene == true)
                return;

            // Escape opens the menu and ends this frame's work. Because ButtonSubMenu sets
            // timeScale to 0, LateUpdate keeps running while paused, and isEnabledMenu is what
            // stops it from reopening the menu.
            if (Input.GetKeyDown(KeyCode.Escape) && isEnabledMenu == false)
            {
                ButtonSubMenu();
                return;
            }

            if (isEnabledMenu == true)
                return;

            // Nothing below runs until InitRace has set up the race.
            if (isGameStart == false)
                return;

            // UI 스피드 표시
            DisplaySpeed();

            // 니트로 게이지 애니메이션
            AnimateNitroGauge();

            // 시점 변경
            if (GlobalInstance.Instance.CurrentCamera != lastCameraType)
            {
                lastCameraType = GlobalInstance.Instance.CurrentCamera;
                ChangeCamera();

            }

            // 드론 탑승시 별 충돌 체크
            CheckStarItemCollision();
        }

        #region Else

        /// <summary>
        /// Hides every guide line listed for the current course, reading each of the eleven rows up
        /// to its first -1; InitRace calls it before EnableGuideLine to clear what the preview
        /// showed.
        /// </summary>
        private void AllDisableGuideLine()
        {
            int index = 0;
            int lineMax = guideLinePack.GetLength(2);
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < lineMax; j++)
                {
                    index = guideLinePack[courseNumber, i, j];
                    if (index >= 0)
                    {
                        mGuideLines[courseNumber].lines[index].SetActive(false);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows every candy at once; used only for the ready-camera preview.
        /// </summary>
        private void AllDisplayCandy()
        {
            for (int i = 0; i < mCandy.Length; i++)
            {
                mCandy[i].EnableObject();
            }
        }

        /// <summary>
        /// For the preview, shows every checkpoint of the current mode and hides every checkpoint
        /// of the other mode.
        /// </summary>
        private void AllDisplayCheckPoint()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                for (int i = 0; i < mDriveCheckPoint.Length; i++)
                {
                    mDriveCheckPoint[i].EnableObject();
                }
                for (int i = 0; i < mFlightCheckPoint.Length; i++)
                {
                    mFlightCheckPoint[i].DisableObject();
                }
            }
            else
            {
                for (int i = 0; i < mFlightCheckPoint.Length; i++)
                {
                    mFlightCheckPoint[i].EnableObject();
                }
                for (int i = 0; i < mDriveCheckPoint.Length; i++)
                {
                    mDriveCheckPoint[i].DisableObject();
                }
            }

        }

        /// <summary>
        /// Activates the current course's guide-line root and every line listed in guideLinePack
        /// for it, so the preview shows the whole route.
        /// </summary>
        private void AllDisplayGuideLine()
        {
            mGuideLineObject[courseNumber].SetActive(true);
            int index = 0;
            int lineMax = guideLinePack.GetLength(2);
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < lineMax; j++)
                {
                    index = guideLinePack[courseNumber, i, j];
                    if (index >= 0)
                    {
                        mGuideLines[courseNumber].lines[index].SetActive(true);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drive mode only, and only when drive checkpoint data exists for the course: turns each
        /// of the 36 arrows to its angle in the first readySignArrowData entry for the course.
        /// </summary>
        private void AllDisplaySignArrow()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                if (m_CheckPointManager.driveCheckPointInfo.ContainsKey(courseNumber))
                {
                    List<SignArrowInfo> info = m_CheckPointManager.readySignArrowData[courseNumber];
                    for (int j = 0; j < mSignArrow.Length; j++)
                    {
                        mSignArrow[j].SetRotation(info[0].eulerAngleY[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads groups 0 through 10, so the star root needs at least eleven children.
        /// </summary>
        private void AllDisplayStarObject()
        {
            int i = 0;
            int j = 0;
            for (i = 0; i < 11; i++)
            {
                for (j = 0; j < mStarItems[i].items.Length; j++)
                {
                    mStarItems[i].items[j].EnableStarObject();
                }
            }
        }

        /// <summary>
        /// The gauge value is treated as full only when it equals exactly 1. At 0 the animation
        /// state is reset and the normal button art is restored; any other value switches to the
        /// active art and runs the gauge animation.
        /// </summary>
        private void AnimateNitroGauge()
        {
            float val = GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive ? mCarControl.NitroGauge : mFlightControl.NitroGauge;
            if (val == 0f)
            {
                if (nitroAniOn == true)
                {
                    nitroAniOn = false;
                    nitroAniTime = 0f;
                    nitroGaugeIndex = 0;
                    nitroLightingIndex = 0;
                    for (int i = 0; i < m_NitroGauge.Length; i++)
                    {
                        m_NitroGauge[i].gameObject.SetActive(false);
                    }
                }

                // Only the first button of each pair is tested; both pairs always change together,
                // so one stands for both.
                if (m_ButtonNitroNormal[0].activeSelf == false)
                {
                    m_ButtonNitroNormal[0].SetActive(true);
                    m_ButtonNitroNormal[1].SetActive(true);
                    m_ButtonNitroActive[0].SetActive(false);
                    m_ButtonNitroActive[1].SetActive(false);
                }

                return;
            }

            if (nitroAniOn == false)
            {
                nitroAniOn = true;
            }

            if (m_ButtonNitroActive[0].activeSelf == false)
            {
                m_ButtonNitroNormal[0].SetActive(false);
                m_ButtonNitroNormal[1].SetActive(false);
                m_ButtonNitroActive[0].SetActive(true);
                m_ButtonNitroActive[1].SetActive(true);
            }

            // Entering the full state resets the lighting and back-and-forth timers and shows the
            // full background. Leaving it hides the background and every lighting image.
            if (nitroFull == false && val == 1f)
            {
                nitroFull = true;
                reverseNitroFullAni = false;
                nitroFullAniTime = 0f;
                nitroLightingAniTime = 0f;

                m_NitroFullBG.SetActive(true);
            }
            else if (nitroFull == true && val < 1f)
            {
                nitroFull = false;
                m_NitroFullBG.SetActive(false);
                for (int i = 0; i < m_NitroLighting.Length; i++)
                {
                    m_NitroLighting[i].SetActive(false);
                }
            }

            nitroAniTime += Time.deltaTime;

            if (nitroFull == true)
            {
                // Every 0.1 s the current lighting image is turned off and the next one, wrapping
                // to 0, is turned on.
                nitroLightingAniTime += Time.deltaTime;
                if (nitroLightingAniTime >= 0.1f)
                {
                    nitroLightingAniTime = 0f;
                    m_NitroLighting[nitroLightingIndex].SetActive(false);
                    if (++nitroLightingIndex >= m_NitroLighting.Length)
                    {
                        nitroLightingIndex = 0;
                    }
                    m_NitroLighting[nitroLightingIndex].SetActive(true);
                }

                // Counts down to 0 and then back up to 2 s, switching direction at each end.
                if (reverseNitroFullAni == true)
                {
                    nitroFullAniTime -= Time.deltaTime;
                    if (nitroFullAniTime <= 0f)
                    {
                        nitroFullAniTime = 0f;
                        reverseNitroFullAni = false;
                    }
                }
                else
                {
                    nitroFullAniTime += Time.deltaTime;
                    if (nitroFullAniTime >= 2f)
                    {
                        nitroFullAniTime = 2f;
                        reverseNitroFullAni = true;
                    }
                }
            }

            // Every 0.15 s the next gauge image is shown and the fill of all images is refreshed,
            // so the shown fill can trail the real value by up to 0.15 s. After a reset the first
            // image shown is index 1, because the index is advanced before display.
            if (nitroAniTime >= 0.15f)
            {
                nitroAniTime = 0f;

                m_NitroGauge[nitroGaugeIndex].gameObject.SetActive(false);
                if (++nitroGaugeIndex >= m_NitroGauge.Length)
                {
                    nitroGaugeIndex = 0;
                }
                m_NitroGauge[nitroGaugeIndex].gameObject.SetActive(true);

                for (int i = 0; i < m_NitroGauge.Length; i++)
                {
                    m_NitroGauge[i].fillAmount = val;
                }
            }
        }

        /// <summary>
        /// Only flips the shared camera setting; the cameras themselves switch on the next
        /// LateUpdate, when lastCameraType no longer matches.
        /// </summary>
        public void ButtonCamera()
        {
            if (GlobalInstance.Instance.CurrentCamera == CameraType.Camera_First)
            {
                GlobalInstance.Instance.CurrentCamera = CameraType.Camera_Third;
            }
            else
            {
                GlobalInstance.Instance.CurrentCamera = CameraType.Camera_First;
            }
        }

        /// <summary>
        /// Closes the menu and restores time only. The buttons, touch area, car sound and music
        /// stay as ButtonSubMenu left them, unlike with ButtonContinue.
        /// </summary>
        public void ButtonCloseMenu()
        {
            isEnabledMenu = false;
            m_MenuUI.SetActive(false);
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Reverses each step of ButtonSubMenu, including re-enabling the HUD buttons and resuming
        /// the car audio and music.
        /// </summary>
        public void ButtonContinue()
        {
            EnableButton();
            isEnabledMenu = false;
            Time.timeScale = 1f;
            m_MenuUI.SetActive(false);
            m_TouchPad.EnableTouchArea();
            mCarAudio.ResumeSound();
            m_BGM.UnPause();
        }

        public void ButtonExit()
        {
            SaveData.Instance.SavePlayData();
            Application.Quit();
        }

        /// <summary>
        /// Time.timeScale is global and survives scene loads, so it is set back to 1 before
        /// leaving; otherwise the next scene would start paused.
        /// </summary>
        public void ButtonMenu()
        {
            SaveData.Instance.SavePlayData();
            Time.timeScale = 1f;
            LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, "MainMenu", false);
        }

        /// <summary>
        /// Toggle form of nitro for a single button: each press turns it on if it is off and off if
        /// it is on.
        /// </summary>
        public void ButtonNitro()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                if (mCarControl.OnNitro == false)
                {
                    mCarControl.NitroOn();
                    mCameraRippleEffect.EnableEffect();
                }
                else
                {
                    mCarControl.NitroOff();
                }
            }
            else
            {
                if (mFlightControl.OnNitro == false)
                {
                    mFlightControl.NitroOn();
                    mCameraRippleEffect.EnableEffect();
                }
                else
                {
                    mFlightControl.NitroOff();
                }
            }
        }

        public void ButtonNitroOff()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                mCarControl.NitroOff();
            }
            else
            {
                mFlightControl.NitroOff();
            }
        }

        /// <summary>
        /// Press half of the hold-style nitro button, paired with ButtonNitroOff; it is ignored
        /// until the game is playing.
        /// </summary>
        public void ButtonNitroOn()
        {
            if (GlobalInstance.Instance.PlayGame == false)
                return;

            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                mCarControl.NitroOn();
                mCameraRippleEffect.EnableEffect();
            }
            else
            {
                mFlightControl.NitroOn();
                mCameraRippleEffect.EnableEffect();
            }
        }

        /// <summary>
        /// The retry flag makes the reloaded scene's InitScene reuse LastCourseNumber and go
        /// straight to RestartRace, skipping the preview.
        /// </summary>
        public void ButtonPlayAgain()
        {
            Time.timeScale = 1f;
            GlobalInstance.Instance.RetryGame = true;
            LoadSceneManager.Instance.ReStartScene();
        }

        /// <summary>
        /// Pauses in this order: HUD buttons off, menu up, touch input off, car audio muted, music
        /// paused, then timeScale set to 0, which stops FixedUpdate and any coroutine waiting on
        /// scaled time.
        /// </summary>
        public void ButtonSubMenu()
        {
            DisableButton();
            isEnabledMenu = true;
            m_MenuUI.SetActive(true);
            m_TouchPad.DisableTouchArea();
            mCarAudio.MuteSound();
            m_BGM.Pause();
            Time.timeScale = 0f;
        }

        /// <summary>
        /// When the selected drone is LorvovanDrive, the car's effect is turned off in first-person
        /// view and on in third-person view.
        /// </summary>
        private void ChangeCamera()
        {
            if (GlobalInstance.Instance.CurrentCamera == CameraType.Camera_First)
            {
                mFirstCamera.EnableCamera();
                mThirdCamera.DisableCamera();

                if (GlobalInstance.Instance.SelectDrone == DroneType.LorvovanDrive)
                {
                    mCarControl.DisableEffect();
                }
            }
            else
            {
                mFirstCamera.DisableCamera();
                mThirdCamera.EnableCamera();

                if (GlobalInstance.Instance.SelectDrone == DroneType.LorvovanDrive)
                {
                    mCarControl.EnableEffect();
                }
            }
        }

        /// <summary>
        /// Removes "(Clone)" from every configured name so that GameObject.Find and child-name
        /// matching find objects whose names lack that suffix. Only both flight collider names are
        /// covered, matching the two that LinkObject reads.
        /// </summary>
        protected override void ChangeObjectName()
        {
            m_CarName = m_CarName.Replace("(Clone)", string.Empty);
            m_LorvovanFlightName = m_LorvovanFlightName.Replace("(Clone)", string.Empty);
            m_LightroneName = m_LightroneName.Replace("(Clone)", string.Empty);
            m_RootColliderName = m_RootColliderName.Replace("(Clone)", string.Empty);
            m_DriveColliderName = m_DriveColliderName.Replace("(Clone)", string.Empty);
            m_FlightColliderName[0] = m_FlightColliderName[0].Replace("(Clone)", string.Empty);
            m_FlightColliderName[1] = m_FlightColliderName[1].Replace("(Clone)", string.Empty);
            m_RootDriveCheckPointName = m_RootDriveCheckPointName.Replace("(Clone)", string.Empty);
            m_RootFlightCheckPointName = m_RootFlightCheckPointName.Replace("(Clone)", string.Empty);
            m_StartPointName = m_StartPointName.Replace("(Clone)", string.Empty);
            m_FinishPointName = m_FinishPointName.Replace("(Clone)", string.Empty);
            m_RootSignArrowName = m_RootSignArrowName.Replace("(Clone)", string.Empty);
            m_CandyName = m_CandyName.Replace("(Clone)", string.Empty);
            m_RootStarName = m_RootStarName.Replace("(Clone)", string.Empty);
            m_RootGuideLineName = m_RootGuideLineName.Replace("(Clone)", string.Empty);
        }

        /// <summary>
        /// Collects every collider within 10 units of mFlightBody and logs the name of each one
        /// tagged "Star"; it changes no state. The nitro reward for stars comes through OnGetStar.
        /// </summary>
        private void CheckStarItemCollision()
        {
            Collider[] columns = Physics.OverlapSphere(mFlightBody.position, 10f);
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i].tag.Equals("Star"))
                {
                    Debug.Log("name: " + columns[i].name);
                }
            }
        }

        /// <summary>
        /// Disables the camera and menu buttons and makes the nitro images ignore raycasts, so none
        /// of them reacts to touches.
        /// </summary>
        private void DisableButton()
        {
            m_ButtonCamera.enabled = false;
            m_ButtonMenu.enabled = false;
            for (int i = 0; i < m_ButtonNitro.Length; i++)
            {
                m_ButtonNitro[i].raycastTarget = false;
            }
        }

        private void DisableResultPopup()
        {
            m_TextNewRecord.SetActive(false);
            m_ResultPopup.SetActive(false);
        }

        /// <summary>
        /// Hides the whole star root, used in drive mode where stars play no part.
        /// </summary>
        private void DisableStarObject()
        {
            mRootStar.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called by name through Invoke three seconds after the start line is crossed, so renaming
        /// this method would silently stop the start gate from disappearing.
        /// </summary>
        private void DisableStartCheckPoint()
        {
            mStartPoint.GetComponent<RaceCheckPoint>().DisableObject();
        }

        /// <summary>
        /// Speed is split into three digits after clamping to 999. For example, 187 gives 1, 8 and
        /// 7, and a sprite is reassigned only when its digit changes.
        /// </summary>
        private void DisplaySpeed()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                // The cast truncates, so 187.9 shows as 187.
                int speed = (int)mCarControl.CurrentSpeed;
                if (speed > 999)
                    speed = 999;

                int hundred = speed / 100;
                int ten = (speed % 100) / 10;
                int one = speed % 10;

                if (hundred != lastSpeedHundred)
                {
                    lastSpeedHundred = hundred;
                    m_SpeedHundred.sprite = m_WhiteNumber[hundred];
                }

                if (ten != lastSpeedTen)
                {
                    lastSpeedTen = ten;
                    m_SpeedTen.sprite = m_WhiteNumber[ten];
                }

                if (one != lastSpeedOne)
                {
                    lastSpeedOne = one;
                    m_SpeedOne.sprite = m_WhiteNumber[one];
                }

                // In drive mode the gauge shows progress through the current 50-unit band: 187
                // leaves 37, giving a fill of 0.74. An exact multiple such as 150 leaves 0, which
                // is raised to 50 so the gauge reads full, and only speed 0 shows empty.
                int remainder = speed % 50;
                if (remainder == 0)
                {
                    remainder = 50;
                }
                float divider = 0.02f; // 1 / 50                   
                float amount = (remainder * divider) > 1f ? 1f : remainder * divider;

                m_SpeedGauge.fillAmount = speed == 0 ? 0f : amount;

                if (mCarControl.GearCount != lastGearCount)
                {
                    lastGearCount = mCarControl.GearCount;
                    // The sprite index is GearCount + 1, so gear 0 shows the sprite at index 1.
                    m_GearCount.sprite = m_WhiteNumber[lastGearCount + 1];
                }
            }
            else
            {
                // Unlike the cast in drive mode, Convert.ToInt32 rounds to nearest with ties to
                // even: 12.7 shows 13, 12.5 shows 12, and 13.5 shows 14.
                int speed = Convert.ToInt32(mFlightControl.CurrentSpeed);
                if (speed > 999)
                    speed = 999;

                int hundred = speed / 100;
                int ten = (speed % 100) / 10;
                int one = speed % 10;

                if (hundred != lastSpeedHundred)
                {
                    lastSpeedHundred = hundred;
                    m_SpeedHundred.sprite = m_WhiteNumber[hundred];
                }

                if (ten != lastSpeedTen)
                {
                    lastSpeedTen = ten;
                    m_SpeedTen.sprite = m_WhiteNumber[ten];
                }

                if (one != lastSpeedOne)
                {
                    lastSpeedOne = one;
                    m_SpeedOne.sprite = m_WhiteNumber[one];
                }

                // Flight fill grows linearly: 150 gives about 0.5, and it is capped at 1 from just
                // over 300 (300 × 0.00333 = 0.999).
                m_SpeedGauge.fillAmount = (mFlightControl.CurrentSpeed * 0.00333f > 1f) ? 1f : mFlightControl.CurrentSpeed * 0.00333f;
            }
        }

        private void EnableButton()
        {
            m_ButtonCamera.enabled = true;
            m_ButtonMenu.enabled = true;
            for (int i = 0; i < m_ButtonNitro.Length; i++)
            {
                m_ButtonNitro[i].raycastTarget = true;
            }
        }

        /// <summary>
        /// Candy index equals checkpoint number; a number past the last candy is ignored.
        /// </summary>
        private void EnableCandy(int checkpointNum)
        {
            if (checkpointNum > mCandy.Length - 1)
                return;

            mCandy[checkpointNum].EnableObject();
        }

        /// <summary>
        /// Flight mode only: shows the course's guide-line root and the lines of groups 0 and 1.
        /// After that, UpdateGuideLine hides one group and shows a later one at each checkpoint.
        /// </summary>
        private void EnableGuideLine()
        {
            if (GlobalInstance.Instance.CurrentGameMode != GameMode.Game_Flight)
                return;

            mGuideLineObject[courseNumber].SetActive(true);
            int index = 0;
            int lineMax = guideLinePack.GetLength(2);
            for (int i = 0; i < lineMax; i++)
            {
                index = guideLinePack[courseNumber, 0, i];
                if (index >= 0)
                {
                    mGuideLines[courseNumber].lines[index].SetActive(true);
                }
                else
                {
                    break;
                }
            }
            for (int i = 0; i < lineMax; i++)
            {
                index = guideLinePack[courseNumber, 1, i];
                if (index >= 0)
                {
                    mGuideLines[courseNumber].lines[index].SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the result popup and hides the touch pad. isResultPopup stops any running
        /// ProcessGameover.
        /// </summary>
        private void EnableResultPopup()
        {
            isResultPopup = true;
            m_ResultPopup.SetActive(true);
            m_TouchPad.gameObject.SetActive(false);

            // The time is split into one minute digit, two second digits and three millisecond
            // digits. For example, 1:07.304 gives 1, 0, 7, 3, 0 and 4.
            int minute = m_GameManager.TotalRaceTimeMin;
            int sec10 = m_GameManager.TotalRaceTimeSec / 10;
            int sec1 = m_GameManager.TotalRaceTimeSec % 10;
            m_ResultTimeMinOne.sprite = m_WhiteNumber[minute];
            m_ResultTimeSecTen.sprite = m_WhiteNumber[sec10];
            m_ResultTimeSecOne.sprite = m_WhiteNumber[sec1];


            int milliSec100 = m_GameManager.TotalRaceTimeMilliSec / 100;
            int milliSec10 = (m_GameManager.TotalRaceTimeMilliSec % 100) / 10;
            int milliSec1 = (m_GameManager.TotalRaceTimeMilliSec % 10);
            m_ResultTimeMilliHundred.sprite = m_WhiteNumber[milliSec100];
            m_ResultTimeMilliTen.sprite = m_WhiteNumber[milliSec10];
            m_ResultTimeMilliOne.sprite = m_WhiteNumber[milliSec1];

            // From ten candies on, the display is fixed at "10". Below ten only the ones digit is
            // set, and the tens digit keeps whatever it already shows.
            if (GlobalInstance.Instance.GetCandyCount >= 10)
            {
                m_ResultCandyTen.sprite = m_WhiteNumber[1];
                m_ResultCandyOne.sprite = m_WhiteNumber[0];
            }
            else
            {
                m_ResultCandyOne.sprite = m_WhiteNumber[GlobalInstance.Instance.GetCandyCount];
            }

            // For a new record, the record is saved before SetBestTime refreshes the best time for
            // the course, and every firework object is shown.
            if (m_GameManager.CheckNewRecord(courseNumber))
            {
                m_TextNewRecord.SetActive(true);
                m_GameManager.SaveRecord(courseNumber);
                m_GameManager.SetBestTime(courseNumber);

                for (int i = 0; i < m_NewFireWork.Length; i++)
                {
                    m_NewFireWork[i].SetActive(true);
                }
            }

            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                mCarAudio.StopSound();
            }
            else
            {
                mFlightControl.SlowDown();
            }

            PlaySound((int)EffectClip.Clip_Clear, 1f, false);
        }

        /// <summary>
        /// Picks one of three candy layouts for the course at random (Random.Range with ints
        /// excludes 3, so 0–2). The layout list must have at least as many entries as mCandy.
        /// Candies 0 and 1 are shown now, and EnableCandy reveals one more per checkpoint.
        /// </summary>
        private void InitCandyItem()
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                if (m_CheckPointManager.driveCandyInfo.ContainsKey(courseNumber))
                {
                    int type = UnityEngine.Random.Range(0, 3);
                    List<CandyInfo> data = m_CheckPointManager.driveCandyInfo[courseNumber][type];
                    for (int i = 0; i < mCandy.Length; i++)
                    {
                        mCandy[i].InitData(data[i].candyNum, data[i].position, mCar.transform, OnGetCandy);
                        if (i < 2)
                        {
                            mCandy[i].EnableObject();
                        }
                    }
                }
            }
            else
            {
                if (m_CheckPointManager.flightCandyInfo.ContainsKey(courseNumber))
                {
                    int type = UnityEngine.Random.Range(0, 3);
                    List<CandyInfo> data = m_CheckPointManager.flightCandyInfo[courseNumber][type];
                    for (int i = 0; i < mCandy.Length; i++)
                    {
                        mCandy[i].InitData(data[i].candyNum, data[i].position, mFlightBody, OnGetCandy);
                        if (i < 2)
                        {
                            mCandy[i].EnableObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both drive and flight checkpoints are set up whatever the mode. For example, 13 data
        /// entries fill checkpoint objects 0–10 with entries 1–11.
        /// </summary>
        private void InitCheckPoint()
        {
            if (m_CheckPointManager.driveCheckPointInfo.ContainsKey(courseNumber))
            {
                // 체크포인트 데이터는 시작과 끝을 포함하므로 첫 항목과 마지막 항목은 제외
                List<CheckPointInfo> info = m_CheckPointManager.driveCheckPointInfo[courseNumber];
                for (int i = 1; i < info.Count - 1; i++)
                {
                    mDriveCheckPoint[i - 1].InitData(info[i].num, info[i].timeLimit, info[i].position, info[i].eulerAngle, OnPassCheckPoint);
                }
            }
            if (m_CheckPointManager.flightCheckPointInfo.ContainsKey(courseNumber))
            {
                // 체크포인트 데이터는 시작과 끝을 포함하므로 첫 항목과 마지막 항목은 제외
                List<CheckPointInfo> info = m_CheckPointManager.flightCheckPointInfo[courseNumber];
                for (int i = 1; i < info.Count - 1; i++)
                {
                    mFlightCheckPoint[i - 1].InitData(info[i].num, info[i].timeLimit, info[i].position, info[i].eulerAngle, OnPassCheckPoint);
                }
            }

            // The start gate gets id -1 and the finish gate -10, values OnPassCheckPoint uses to
            // tell them apart from numbered checkpoints.
            mStartPoint.InitData(-1, 0, OnPassCheckPoint);
            mFinishPoint.InitData(-10, 0, OnPassCheckPoint);
            mFinishPoint.DisableObject();
        }

        private void InitControllerButton()
        {
            GlobalInstance.Instance.ControllerLeft.isTriggerDown = false;
            GlobalInstance.Instance.ControllerLeft.isTriggerUp = false;
            GlobalInstance.Instance.ControllerRight.isTriggerDown = false;
            GlobalInstance.Instance.ControllerRight.isTriggerUp = false;
        }

        private void InitCourseTime()
        {

        }

        /// <summary>
        /// Ends the preview state by turning off the ready camera and its bloom and hiding the
        /// finish point, which the preview had shown, then enables the camera for the current view.
        /// </summary>
        private void InitRace()
        {
            mReadyCamera.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
            mReadyCamera.gameObject.SetActive(false);
            mFinishPoint.DisableObject();

            if (GlobalInstance.Instance.CurrentCamera == CameraType.Camera_First)
            {
                mFirstCamera.EnableCamera();
            }
            else
            {
                mThirdCamera.EnableCamera();
            }

            // Drive setup hides the stars and the flight colliders and checkpoints, then shows
            // checkpoint 1 and its arrow angles.
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                DisableStarObject();
                mDriveCollider.SetActive(true);
                mFlightCollider[0].SetActive(false);
                mFlightCollider[1].SetActive(false);
                mFlightRootCheckPoint.SetActive(false);
                UpdateCheckPoint(1);
                UpdateSignArrow(1);
            }
            else
            {
                // Flight setup prepares the stars, hides the speed and gear HUD, swaps to the
                // flight colliders, resets the guide lines to groups 0–1 and shows checkpoint 1.
                // UpdateSignArrow hides the arrows in this mode. Gravity is turned on for the
                // drone.
                InitStarItem();
                m_GearRoot.SetActive(false);
                m_SpeedTextRoot.SetActive(false);
                mFlightCollider[0].SetActive(true);
                mFlightCollider[1].SetActive(true);
                mDriveCollider.SetActive(false);
                mDriveRootCheckPoint.SetActive(false);
                AllDisableGuideLine();
                EnableGuideLine();
                UpdateCheckPoint(1);
                UpdateSignArrow(1);
                SetSignArrowHeight(60f);
                ScaleUpCandyObject();
                mFlightControl.UseGravity = true;
                mFlightControl.Kinematic = false;
                mFlightControl.PlayEngineSound();
            }

            // Setting isGameStart lets LateUpdate begin HUD updates; the race clock itself waits
            // for ProcessCount.
            isGameStart = true;
            m_GameManager.EnableUI();
        }

        /// <summary>
        /// Resets per-race state. PlayGame is cleared, the candy count is zeroed and control falls
        /// back to touch, so a retry starts from the same state as a fresh race.
        /// </summary>
        protected override void InitScene()
        {
            mFirstCamera.DisableCamera();
            mThirdCamera.DisableCamera();

            for (int i = 0; i < m_TextGameover.Length; i++)
            {
                m_TextGameover[i].localEulerAngles = new Vector3(0f, 0f, 0f);
            }

            GlobalInstance.Instance.PlayGame = false;
            GlobalInstance.Instance.GetCandyCount = 0;
            GlobalInstance.Instance.ControlType = ControllerType.ControlType_Touch;

            nitroAniOn = false;
            nitroFull = false;
            lastGearCount = -1;

            // Hides the vehicles the mode does not use: the car in flight mode, or both drones in
            // drive mode, with only the selected drone kept. The touch pad loses the levers of the
            // other mode.
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                mLorvovanFlightObject.SetActive(false);
                mLightroneObject.SetActive(false);
                m_TouchPad.DisableFlightLever();
            }
            else
            {
                if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
                {
                    mLightroneObject.SetActive(false);
                }
                else
                {
                    mLorvovanFlightObject.SetActive(false);
                }
                mCar.SetActive(false);
                m_TouchPad.DisableDriveLever();
            }

            // A fresh race picks course 0–2 and records it, and a retry reuses the recorded
            // course.
            if (GlobalInstance.Instance.RetryGame == false)
            {
                courseNumber = UnityEngine.Random.Range(0, 3);
                GlobalInstance.Instance.LastCourseNumber = courseNumber;
            }
            else
            {
                courseNumber = GlobalInstance.Instance.LastCourseNumber;
            }
            m_GameManager.SetBestTime(courseNumber);

            mReadyCamera.GetComponent<Camera>().enabled = true;

            // A fresh race fades in over the preview fly-over; a retry skips straight to
            // RestartRace.
            if (GlobalInstance.Instance.RetryGame == false)
            {
                m_FadeScreen.FadeIn(0f, 1f);
                StartCoroutine(ProcessReadyCamrea());
            }
            else
            {
                StartCoroutine(RestartRace());
            }

            // Cleared last, so FixedUpdate and LateUpdate only start once everything above is set.
            isInitScene = false;
        }

        /// <summary>
        /// The inner dictionary is read as info[i] for i from 0 up to its count, so its keys must
        /// be 0 to count-1. Groups 0 and 1 are shown now and later groups wait for
        /// UpdateStarObject; each star reports to OnGetStar.
        /// </summary>
        private void InitStarItem()
        {
            if (m_CheckPointManager.starInfo.ContainsKey(courseNumber))
            {
                int i = 0;
                int j = 0;
                Dictionary<int, List<StarInfo>> info = m_CheckPointManager.starInfo[courseNumber];
                for (i = 0; i < info.Count; i++)
                {
                    List<StarInfo> item = info[i];
                    for (j = 0; j < item.Count; j++)
                    {
                        mStarItems[i].items[j].InitData(item[j].num, item[j].position, item[j].eulerAngle, mFlightBody, OnGetStar);
                        if (i > 1)
                        {
                            mStarItems[i].items[j].DisableStarObject();
                        }
                        else
                        {
                            mStarItems[i].items[j].EnableStarObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds every scene object by its configured name and caches it. A name that matches
        /// nothing makes GameObject.Find return null, and the following member access throws.
        /// </summary>
        protected override void LinkObject()
        {
            int i = 0;
            Transform rootCamera = GameObject.Find(m_RootCameraName).transform;
            for (i = 0; i < rootCamera.childCount; i++)
            {
                Transform tr = rootCamera.GetChild(i);
                if (tr.name.Equals(m_ReadyCameraName))
                {
                    mReadyCamera = tr;
                }
                else if (tr.name.Equals(m_FirstCameraName))
                {
                    mFirstCamera = tr.GetComponent<CloseUpCamera>();
                }
                else if (tr.name.Equals(m_ThirdCameraName))
                {
                    mThirdCamera = tr.GetComponent<CloseUpCamera>();
                }
                else if (tr.name.Equals(m_UICameraName))
                {
                    mUICamera = tr.GetComponent<Camera>();
                    mCameraRippleEffect = tr.GetComponent<Etc.RippleEffect>();
                }
            }
            // Canvas events and rendering use the UI camera found above.
            m_Canvas.worldCamera = mUICamera;

            mCar = GameObject.Find(m_CarName);
            mCarControl = mCar.GetComponent<WhiteCityCarControl>();
            mCarAudio = mCar.GetComponent<CarAudio>();

            mLorvovanFlightObject = GameObject.Find(m_LorvovanFlightName);
            mLightroneObject = GameObject.Find(m_LightroneName);
            // The drone controlled this race is chosen here from SelectDrone; both drone objects
            // are still kept so InitScene can hide the unused one.
            if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
            {
                mFlight = mLorvovanFlightObject;
                mFlightControl = mLorvovanFlightObject.GetComponent<WhiteCityFlightControl>();
            }
            else
            {
                mFlight = mLightroneObject;
                mFlightControl = mLightroneObject.GetComponent<WhiteCityFlightControl>();
            }
            mFlightBody = mFlight.transform;

            Transform rootCollider = GameObject.Find(m_RootColliderName).transform;
            mDriveCollider = FindChild(rootCollider, rootCollider.childCount, m_DriveColliderName).gameObject;
            mFlightCollider[0] = FindChild(rootCollider, rootCollider.childCount, m_FlightColliderName[0]).gameObject;
            mFlightCollider[1] = FindChild(rootCollider, rootCollider.childCount, m_FlightColliderName[1]).gameObject;

            Transform rootDriveCheckPoint = GameObject.Find(m_RootDriveCheckPointName).transform;
            Transform rootFlightCheckPoint = GameObject.Find(m_RootFlightCheckPointName).transform;
            mDriveRootCheckPoint = rootDriveCheckPoint.gameObject;
            mFlightRootCheckPoint = rootFlightCheckPoint.gameObject;
            // Checkpoint arrays are sized to the child counts, so the number of checkpoint objects
            // comes from the scene, not the data.
            mDriveCheckPoint = new RaceCheckPoint[rootDriveCheckPoint.childCount];
            mFlightCheckPoint = new RaceCheckPoint[rootFlightCheckPoint.childCount];
            for (i = 0; i < rootDriveCheckPoint.childCount; i++)
            {
                mDriveCheckPoint[i] = rootDriveCheckPoint.GetChild(i).GetComponent<RaceCheckPoint>();
            }
            for (i = 0; i < rootFlightCheckPoint.childCount; i++)
            {
                mFlightCheckPoint[i] = rootFlightCheckPoint.GetChild(i).GetComponent<RaceCheckPoint>();
            }
            mStartPoint = GameObject.Find(m_StartPointName).GetComponent<RaceCheckPoint>();
            mFinishPoint = GameObject.Find(m_FinishPointName).GetComponent<RaceCheckPoint>();

            Transform rootSignArrow = GameObject.Find(m_RootSignArrowName).transform;
            int arrowCount = 0;
            Transform schoolLoop;
            // Sign arrows are flattened: every child of every group under the root goes into
            // mSignArrow in order.
            for (i = 0; i < rootSignArrow.childCount; i++)
            {
                schoolLoop = rootSignArrow.GetChild(i);
                for (int j = 0; j < schoolLoop.childCount; j++)
                {
                    mSignArrow[arrowCount] = schoolLoop.GetChild(j).GetComponent<SignArrow>();
                    arrowCount++;
                }
            }

            Transform candyRoot = GameObject.Find(m_CandyName).transform;
            mCandy = new CandyItem[candyRoot.childCount];
            for (i = 0; i < candyRoot.childCount; i++)
            {
                mCandy[i] = candyRoot.GetChild(i).GetComponent<CandyItem>();
            }

            mRootStar = GameObject.Find(m_RootStarName).transform;
            mStarItems = new StarObject[mRootStar.childCount];
            // Each star group child becomes a StarObject wrapping its own children, so
            // mStarItems[i].items matches the children of group i.
            for (i = 0; i < mRootStar.childCount; i++)
            {
                Transform item = mRootStar.GetChild(i);
                mStarItems[i] = new StarObject();
                mStarItems[i].items = new StarItem[item.childCount];
                for (int j = 0; j < item.childCount; j++)
                {
                    mStarItems[i].items[j] = item.GetChild(j).GetComponent<StarItem>();
                }
            }

            Transform guideLineRoot = GameObject.Find(m_RootGuideLineName).transform;
            mGuideLineObject = new GameObject[guideLineRoot.childCount];
            mGuideLines = new GuideLine[guideLineRoot.childCount];
            // One GuideLine per course child of the guide-line root, holding that course's line
            // objects in child order; guideLinePack indexes into these.
            for (i = 0; i < guideLineRoot.childCount; i++)
            {
                Transform item = guideLineRoot.GetChild(i);
                mGuideLineObject[i] = item.gameObject;
                mGuideLines[i] = new GuideLine();
                mGuideLines[i].lines = new GameObject[item.childCount];
                for (int j = 0; j < item.childCount; j++)
                {
                    mGuideLines[i].lines[j] = item.GetChild(j).gameObject;
                }
            }

            FindAndRegisterFont(transform, GlobalInstance.Instance.UIFont);

            // Adds one to the shared count of scenes that have linked their objects.
            GlobalInstance.Instance.CurrentLinkObjectCount++;
        }

        private void OnPassCheckPoint(int num)
        {
            // If the game manager is not in play when any gate is crossed, PlayAgain is called
            // before the gate is handled.
            if (m_GameManager.IsPlay == false)
            {
                m_GameManager.PlayAgain();
            }

            if (num == -1)
            {
                Invoke("DisableStartCheckPoint", 3f);
            }
            else if (num == -10)
            {
                // The finish gate stops the music and the race, disables the HUD buttons and opens
                // the result popup.
                m_BGM.Stop();
                m_GameManager.StopRace(true);
                DisableButton();
                EnableResultPopup();
            }
            else
            {
                // Passing checkpoint n prepares n+1. For example, with n = 3 it shows checkpoint
                // 4, its arrows, star group 4 and candy 4, and UpdateGuideLine(3) hides guide
                // group 2 and shows group 4.
                UpdateCheckPoint(num + 1);
                UpdateSignArrow(num + 1);
                UpdateStarObject(num + 1);
                UpdateGuideLine(num);
                EnableCandy(num + 1);

                // Checkpoint 10 is the last numbered one, so the finish gate appears, and
                // UpdateCheckPoint(11) has just hidden checkpoint 10.
                if (num == 10)
                {
                    mFinishPoint.EnableObject();
                }
                PlaySound((int)EffectClip.Clip_CheckPoint, 0.7f, false);
            }
        }

        private void OnPlayTimeAlertSound()
        {
            PlaySound((int)EffectClip.Clip_TimeAlert, 1f, false);
        }

        /// <summary>
        /// The player's own music, when CheckBGM loaded any, takes the place of the race's: the
        /// first clip, playing at once if the race music already plays.
        /// </summary>
        private void OnEndLoading()
        {
            if (GlobalInstance.Instance.BGMClip.Count == 0)
            {
                return;
            }

            bool isPlaying = m_BGM.isPlaying;
            m_BGM.clip = GlobalInstance.Instance.BGMClip[0];
            if (isPlaying)
            {
                m_BGM.Play();
            }
        }

        private void OnGameOver()
        {
            StartCoroutine(ProcessGameover());
        }

        /// <summary>
        /// Every candy adds one to the shared count. From ten on, the HUD stays at "10", so twelve
        /// candies still show 10.
        /// </summary>
        private void OnGetCandy(int num)
        {
            GlobalInstance.Instance.GetCandyCount++;
            if (GlobalInstance.Instance.GetCandyCount < 10)
            {
                m_CandyOne.sprite = m_WhiteNumber[GlobalInstance.Instance.GetCandyCount];
            }
            else
            {
                m_CandyTen.sprite = m_WhiteNumber[1];
                m_CandyOne.sprite = m_WhiteNumber[0];
            }

            PlaySound((int)EffectClip.Clip_Candy, 1f, false);
            StartCoroutine(ProcessCandyEffect());
        }

        /// <summary>
        /// Each star adds 0.05 to the drone's nitro through FillNitro.
        /// </summary>
        private void OnGetStar()
        {
            mFlightControl.FillNitro(0.05f);
        }

        /// <summary>
        /// All effects share one AudioSource, so starting a sound cuts off any effect still
        /// playing.
        /// </summary>
        private void PlaySound(int clipIndex, float vol, bool sndLoop)
        {
            m_EffectAudio.volume = vol;
            m_EffectAudio.loop = sndLoop;
            m_EffectAudio.clip = m_EffectClip[clipIndex];
            m_EffectAudio.Play();
        }

        /// <summary>
        /// Plays a short pop on the candy icon, one step per frame. The icon grows by 0.02 in x and
        /// 0.04 in y and rises 3 units per frame until x reaches about 1.2, about ten frames. It
        /// then shrinks and falls twice as fast and snaps back to scale 1 and its starting height.
        /// </summary>
        private IEnumerator ProcessCandyEffect()
        {
            bool isEnd = false;
            Transform tr = m_CandyIcon.transform;
            Vector3 _scale = new Vector3(1f, 1f, 1f);
            Vector3 _pos = tr.localPosition;
            float defaultY = tr.localPosition.y;
            int _step = 0;
            while (isEnd == false)
            {
                if (_step == 0)
                {
                    _scale.x += 0.02f;
                    _scale.y += 0.04f;
                    _pos.y += 3f;
                    if (_scale.x >= 1.2f)
                    {
                        _step = 1;
                    }

                    tr.localScale = _scale;
                    tr.localPosition = _pos;
                }
                else
                {
                    _scale.x -= 0.04f;
                    _scale.y -= 0.08f;
                    _pos.y -= 6f;
                    if (_scale.x <= 1f)
                    {
                        isEnd = true;
                        _scale.x = 1f;
                        _scale.y = 1f;
                        _pos.y = defaultY;
                    }

                    tr.localScale = _scale;
                    tr.localPosition = _pos;
                }
                yield return 0;
            }
        }

        /// <summary>
        /// Runs in fixed steps. The countdown image appears 0.5 s in, then changes to 4, 3, 2 and 1
        /// at one-second intervals, and the start sound plays one second after 1. The race
        /// therefore begins about 5.5 s after the coroutine starts.
        /// </summary>
        private IEnumerator ProcessCount()
        {
            bool isEnd = false;
            float deltaTime = 0f;
            int readyStep = 0;
            int startCount = 5;
            Vector3 _scale = new Vector3(1f, 1f, 1f);
            Transform trStartCount = m_StartCount.transform;

            m_TouchPad.ShowLever();
            while (isEnd == false)
            {
                yield return new WaitForFixedUpdate();
                deltaTime += Time.deltaTime;

                // 준비 카운트로 가기전 대기 카운트
                if (readyStep == 0)
                {
                    if (deltaTime >= 0.5f)
                    {
                        readyStep = 1;
                        deltaTime = 0f;
                        m_StartCount.gameObject.SetActive(true);
                        trStartCount.localScale = new Vector3(0f, 0f, 0f);
                        PlaySound((int)EffectClip.Clip_Countdown, 0.7f, false);
                    }
                }
                // 준비 카운트 진행
                else if (deltaTime >= 1f)
                {
                    if (startCount == 1)
                    {
                        isEnd = true;
                        PlaySound((int)EffectClip.Clip_Start, 1f, false);
                    }
                    else
                    {
                        deltaTime = 0f;
                        _scale = new Vector3(1f, 1f, 1f);
                        startCount--;
                        m_StartCount.sprite = m_WhiteNumber[startCount];
                        trStartCount.localScale = _scale;
                        PlaySound((int)EffectClip.Clip_Countdown, 0.7f, false);
                    }
                }
                else
                {
                    // Between ticks the number grows from nothing: scale 1 at about 0.33 s, 3 at 1
                    // s.
                    _scale.x = deltaTime * 3f;
                    _scale.y = _scale.x;
                    trStartCount.localScale = _scale;
                }
            }
            _scale.x = 1f;
            _scale.y = 1f;
            trStartCount.localScale = _scale;
            m_StartCount.gameObject.SetActive(false);
            // The time limit is read from the first data entry, the start entry that
            // InitCheckPoint skips, for the current mode.
            float timeLimit = 0f;
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                timeLimit = m_CheckPointManager.driveCheckPointInfo[courseNumber][0].timeLimit;
            }
            else
            {
                timeLimit = m_CheckPointManager.flightCheckPointInfo[courseNumber][0].timeLimit;
            }
            // Play is given the limit rounded to whole seconds, and the race music starts together
            // with the clock.
            m_GameManager.Play(Convert.ToInt32(timeLimit));
            m_BGM.Play();
        }

        /// <summary>
        /// Waits for the vehicle to come almost to rest. Frames slower than 5 add up to one second,
        /// then the game-over screen opens. The eight text pieces then flip from 90° to 0° one
        /// after another at 500° per second (about 0.18 s each), and the two buttons appear after
        /// the last one.
        /// </summary>
        private IEnumerator ProcessGameover()
        {
            bool isEnd = false;
            bool isWait = true;
            int count = 0;
            float deltaTime = 0f;
            float currentSpeed = 0f;
            Vector3 eulerAngle = new Vector3(0f, 0f, 0f);

            // Car audio is muted at once but only stopped when the screen appears, which lets
            // ProcessGameover resume it if play continues.
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                mCarAudio.MuteSound();
            }
            else
            {
                mFlightControl.SlowDown();
            }

            while (isEnd == false)
            {
                yield return null;
                currentSpeed = GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive ? mCarControl.CurrentSpeed : mFlightControl.CurrentSpeed;
                // Finishing takes priority, so game over is dropped if the results are already
                // showing.
                if (isResultPopup)
                {
                    isEnd = true;
                }
                else if (currentSpeed < 5f)
                {
                    deltaTime += Time.deltaTime;
                    if (isWait == true)
                    {
                        if (deltaTime >= 1f)
                        {
                            isWait = false;
                            deltaTime = 0f;
                            m_TouchPad.DisableTouchArea();
                            m_BGM.Stop();
                            DisableButton();
                            m_GameManager.StopRace(true);
                            m_GameOverUI.SetActive(true);
                            m_TextGameover[0].gameObject.SetActive(true);
                            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
                            {
                                mCarAudio.StopSound();
                            }
                            PlaySound((int)EffectClip.Clip_GameOver, 1f, false);
                        }
                    }
                    else
                    {
                        eulerAngle.x = 90f - (deltaTime * 500f);
                        if (eulerAngle.x <= 0f)
                        {
                            m_TextGameover[count].localEulerAngles = new Vector3(0f, 0f, 0f);
                            count++;
                            deltaTime = 0f;
                            eulerAngle.x = 0f;
                            if (count < 8)
                            {
                                m_TextGameover[count].gameObject.SetActive(true);
                            }
                            else
                            {
                                isEnd = true;
                                m_ButtonGameover[0].SetActive(true);
                                m_ButtonGameover[1].SetActive(true);
                            }
                        }
                        else
                        {
                            m_TextGameover[count].localEulerAngles = eulerAngle;
                        }
                    }
                }
                // 자동차 딜레이가 생겨서 임시 처리
                else if (m_GameManager.IsPlay)
                {
                    isEnd = true;

                    if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
                    {
                        mCarAudio.ResumeSound();
                    }
                }
            }
        }

        /// <summary>
        /// The preview sets up the course, shows every checkpoint, candy, arrow and the finish
        /// gate, starts the ready camera animation for the mode, then waits for any key or mouse
        /// button.
        /// </summary>
        private IEnumerator ProcessReadyCamrea()
        {
            InitCheckPoint();
            InitCandyItem();

            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                DisableStarObject();
                mReadyCamera.GetComponent<Animator>().SetTrigger("Drive");
            }
            else
            {
                InitStarItem();
                SetSignArrowHeight(60f);
                ScaleUpCandyObject();
                AllDisplayGuideLine();
                AllDisplayStarObject();
                mFlightControl.UseGravity = true;
                mFlightControl.Kinematic = false;
                mReadyCamera.GetComponent<Animator>().SetTrigger("Flight");
            }

            AllDisplayCheckPoint();
            AllDisplayCandy();
            AllDisplaySignArrow();
            mFinishPoint.EnableObject();

            bool isEnd = false;
            while (isEnd == false)
            {
                yield return null;
                if (Input.anyKey || Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    isEnd = true;
                }
            }

            // After the fade starts, InitRace runs one second later and the countdown starts one
            // second after that.
            m_FadeScreen.FadeOutIn(0f, 1f, 0.5f);
            yield return new WaitForSeconds(1f);
            InitRace();
            yield return new WaitForSeconds(1f);
            StartCoroutine(ProcessCount());
        }

        private IEnumerator ProcessTitleCamera()
        {
            bool isEnd = false;
            float radius = 0.07f;
            float angle = 0f;
            Vector3 pos = Vector3.zero;
            Vector3 rot = Vector3.zero;

            while (isEnd == false)
            {
                yield return new WaitForFixedUpdate();

                if (isGameStart == true)
                {
                    isEnd = true;
                }

                angle += 0.0001f;
                if (angle > 180f)
                {
                    angle = 0f;
                }

                pos = mReadyCamera.position;
                pos.x = pos.x + radius * Mathf.Cos(angle);
                pos.z = pos.z + radius * Mathf.Sin(angle);
                mReadyCamera.position = pos;

                rot = mReadyCamera.eulerAngles;
                mReadyCamera.Rotate(new Vector3(0f, -5f, 0f) * 0.1f * Time.deltaTime);
                rot.y = mReadyCamera.eulerAngles.y;
                mReadyCamera.eulerAngles = rot;
            }

            m_GameManager.EnableUI();
        }

        /// <summary>
        /// Sets up the course and race at once, with no preview, fades in, and starts the countdown
        /// after two seconds.
        /// </summary>
        private IEnumerator RestartRace()
        {
            InitCheckPoint();
            InitCandyItem();
            InitRace();

            m_FadeScreen.FadeIn(1f, 1f);
            yield return new WaitForSeconds(2f);
            StartCoroutine(ProcessCount());
        }

        private void SaveTestCourseTime()
        {
            try
            {
                int index = Application.dataPath.LastIndexOf("/");
                string subPath = Application.dataPath.Substring(0, index + 1);
                subPath += "SaveFile";

                GlobalInstance.Instance.CurrentCourseSaveCount++;
                DirectoryInfo di = new DirectoryInfo(subPath);
                if (di.Exists == false)
                {
                    di.Create();
                }
            }
            catch (Exception ex)
            {
                Debug.Log("ex : " + ex);
            }
        }

        private void ScaleUpCandyObject()
        {

        }

        private void SetCourseTime(int num, float courseTime)
        {

        }

        /// <summary>
        /// Applies the same height to all 36 arrows.
        /// </summary>
        private void SetSignArrowHeight(float height)
        {
            for (int i = 0; i < mSignArrow.Length; i++)
            {
                mSignArrow[i].SetHeight(height);
            }
        }

        /// <summary>
        /// Shows only the checkpoint whose CheckPointNum equals the argument and hides the rest.
        /// The value 11 comes after the last checkpoint, 10, and only hides checkpoint 10, leaving
        /// the finish gate visible.
        /// </summary>
        private void UpdateCheckPoint(int checkpointNum)
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                if (checkpointNum == 11)
                {
                    for (int i = 0; i < mDriveCheckPoint.Length; i++)
                    {
                        if (mDriveCheckPoint[i].CheckPointNum == checkpointNum - 1)
                        {
                            mDriveCheckPoint[i].DisableObject();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mDriveCheckPoint.Length; i++)
                    {
                        if (mDriveCheckPoint[i].CheckPointNum == checkpointNum)
                        {
                            mDriveCheckPoint[i].EnableObject();
                        }
                        else
                        {
                            mDriveCheckPoint[i].DisableObject();
                        }
                    }
                }
            }
            else
            {
                if (checkpointNum == 11)
                {
                    for (int i = 0; i < mFlightCheckPoint.Length; i++)
                    {
                        if (mFlightCheckPoint[i].CheckPointNum == checkpointNum - 1)
                        {
                            mFlightCheckPoint[i].DisableObject();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mFlightCheckPoint.Length; i++)
                    {
                        if (mFlightCheckPoint[i].CheckPointNum == checkpointNum)
                        {
                            mFlightCheckPoint[i].EnableObject();
                        }
                        else
                        {
                            mFlightCheckPoint[i].DisableObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flight mode only. After checkpoint n, guide group n-1 is hidden and group n+1 is shown,
        /// so two groups stay ahead of the drone; n must be at least 1.
        /// </summary>
        private void UpdateGuideLine(int checkpointNum)
        {
            if (GlobalInstance.Instance.CurrentGameMode != GameMode.Game_Flight)
                return;

            int index = 0;
            int lineMax = guideLinePack.GetLength(2);
            for (int i = 0; i < lineMax; i++)
            {
                index = guideLinePack[courseNumber, checkpointNum - 1, i];
                if (index >= 0)
                {
                    mGuideLines[courseNumber].lines[index].SetActive(false);
                }
                else
                {
                    break;
                }
            }

            // Group 10 is the last row, so nothing is revealed after checkpoint 9.
            if (checkpointNum + 1 < 11)
            {
                int nextCheckpoint = checkpointNum + 1;
                for (int i = 0; i < lineMax; i++)
                {
                    index = guideLinePack[courseNumber, nextCheckpoint, i];
                    if (index >= 0)
                    {
                        mGuideLines[courseNumber].lines[index].SetActive(true);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// In drive mode, finds the first arrow data entry whose num matches the checkpoint and
        /// turns all 36 arrows to its angles. If no entry matches, index stays at 0 and the first
        /// entry is used. In flight mode every arrow is hidden.
        /// </summary>
        private void UpdateSignArrow(int checkpointNum)
        {
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
                if (m_CheckPointManager.driveCheckPointInfo.ContainsKey(courseNumber))
                {
                    List<SignArrowInfo> info = m_CheckPointManager.driveSignArrowData[courseNumber];
                    int index = 0;
                    for (int i = 0; i < info.Count; i++)
                    {
                        if (info[i].num == checkpointNum)
                        {
                            index = i;
                            break;
                        }
                    }
                    for (int j = 0; j < mSignArrow.Length; j++)
                    {
                        mSignArrow[j].SetRotation(info[index].eulerAngleY[j]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mSignArrow.Length; i++)
                {
                    mSignArrow[i].gameObject.SetActive(false);
                }
            }
        }

        private void UpdateStarObject(int checkpointNum)
        {
            if (GlobalInstance.Instance.CurrentGameMode != GameMode.Game_Flight)
                return;

            // Passing the last checkpoint asks for a group past the last one.
            if (checkpointNum >= mStarItems.Length)
                return;

            // Reveals every star in the group whose index equals the checkpoint just reached.
            int i = 0;
            for (i = 0; i < mStarItems[checkpointNum].items.Length; i++)
            {
                mStarItems[checkpointNum].items[i].EnableStarObject();
            }
        }

        #endregion
    }
}
