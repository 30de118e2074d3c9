/*
 * Runs a drone-landing scene that either plays a scripted tutorial or runs a timed, endless
 * landing game, choosing between them from the saved SkipLandingTutorial flag when InitScene runs.
 * FixedUpdate feeds the two touch levers into the drone and counts down the landing timer.
 * LateUpdate either drives the tutorial state held in TutorialManager (TutorialStep and
 * TutorialDetailedStep) or, in game mode, draws the timer and handles timeouts. Touchdowns arrive
 * through DroneLanding, which starts CheckLanding; staying down for 3.5 seconds either advances
 * the tutorial or scores through LandingSuccess. FindHelipadPosition prepares the next game pad
 * over several frames and ChangeHeliPadPosition applies it; InitScene reads the objects LinkObject
 * finds, so LinkObject must run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Tutorial;
using Controller;
using Control;
using Global;
using Manager;

namespace Tutorial
{
    public class TutorialMain : SceneWithAsset
    {
        /// <summary>
        /// Indexes into m_EffectClip for PlaySound, so the inspector array must hold the clips in
        /// this order. Clip_Max is one past the last entry and is never played.
        /// </summary>
        private enum EffectClip
        {
            Clip_TimeAlert = 0,
            Clip_ResetCount,
            Clip_Complete,
            Clip_Count,
            Clip_LandingSuccess,
            Clip_Max
        };

        #region Inspector
        [Header("Camera")]
        [SerializeField]
        private string m_MainCameraName;
        [SerializeField]
        private string m_UICameraName;
        /// <summary>
        /// Found by name in LinkObject. LateUpdate aims it at the drone every frame, and
        /// LandingSuccess, SkipTutorial and CompleteTutorial put it back to m_vMainCameraPos and
        /// m_vMainCameraEuler.
        /// </summary>
        private Transform mMainCamera;
        private Camera mUICamera;

        [Header("Canvas")]
        [SerializeField]
        private FlightGuide m_Guide;
        [SerializeField]
        private GameObject m_HandButtonGuide;
        [SerializeField]
        private GameObject m_HandLeverGuide;
        [SerializeField]
        private GameObject m_HandButtonGuideUp;
        [SerializeField]
        private GameObject m_HandButtonGuideDown;
        /// <summary>
        /// Element 0 is used when the selected drone is Lorvovan and element 1 otherwise. InitScene
        /// copies the chosen one into mStepDrone.
        /// </summary>
        [SerializeField]
        private Transform[] m_StepDrone;
        [SerializeField]
        private GameObject m_StepUI;
        /// <summary>
        /// Six plates are revealed by EnableStepUI, at indices 0 to 5. m_StepArrow holds the five
        /// arrows between them, at indices 0 to 4.
        /// </summary>
        [SerializeField]
        private Image[] m_StepPlate;
        /// <summary>
        /// Element 0 marks a finished step and element 1 the current one. EnableStepUI and
        /// ProccesStepUI swap these two sprites on the plates.
        /// </summary>
        [SerializeField]
        private Sprite[] m_StepPlateSprite;
        [SerializeField]
        private GameObject[] m_StepArrow;
        [SerializeField]
        private Transform m_UiRootRotateDrone;
        /// <summary>
        /// Uses the same drone choice as m_StepDrone: element 0 for Lorvovan, element 1 otherwise.
        /// The chosen one becomes mRotateDrone, which UiLorvovanRotationSynchronization turns.
        /// </summary>
        [SerializeField]
        private Transform[] m_RotateDrone;
        [SerializeField]
        private GameObject m_LandingCount;
        /// <summary>
        /// Minimap icons. World x and z are scaled by minimapRatioX and minimapRatioY into the
        /// icons' local x and y.
        /// </summary>
        [SerializeField]
        private Transform m_MiniDrone;
        [SerializeField]
        private Transform m_MiniHeliPad;
        [SerializeField]
        private GameObject m_CompleteText;
        [SerializeField]
        private TutorialTouchPad m_Controller;
        [SerializeField]
        private GameObject m_RootScore;
        [SerializeField]
        private GameObject m_RootLimitTime;
        /// <summary>
        /// Two digit images show the whole seconds of the landing timer, and m_LimitMilliSec holds
        /// three more for thousandths.
        /// </summary>
        [SerializeField]
        private Image[] m_LimitSec;
        [SerializeField]
        private Image[] m_LimitMilliSec;
        /// <summary>
        /// Three digit images each. The third stays hidden until the count reaches 100; see
        /// UpdateLandingScore and InitBestScore.
        /// </summary>
        [SerializeField]
        private Image[] m_LandingScore;
        [SerializeField]
        private Image[] m_LandingBestScore;
        /// <summary>
        /// Indexed by GlobalInstance.Instance.GetLanguageIndex(), one entry per language. Every
        /// entry is hidden again on the first takeoff.
        /// </summary>
        [SerializeField]
        private GameObject[] m_TextGameStart;
        [SerializeField]
        private GameObject[] m_TextTutorial;
        [SerializeField]
        private GameObject m_GameStart;
        [SerializeField]
        private Image m_ButtonPlayMenu;
        [SerializeField]
        private GameObject m_PlayMenu;
        [SerializeField]
        private GameObject m_ButtonTutorialSkip;
        [SerializeField]
        private GameObject m_ButtonTutorial;
        [SerializeField]
        private RectTransform m_DecreaseScoreEffect;
        [SerializeField]
        private Image[] m_DecreaseScore;
        [SerializeField]
        private Common.FadeScreen m_FadeScreen;

        [Header("UI Number")]
        [SerializeField]
        private Sprite[] m_GreenNumber;
        [SerializeField]
        private Sprite[] m_WhiteNumber;

        [Header("Drone")]
        [SerializeField]
        private string m_LorvovanName;
        [SerializeField]
        private string m_LightroneName;
        private Transform mDrone;
        private TutorialFlightControl mDroneControl;

        [Header("HeliPad")]
        [SerializeField]
        private string m_HeliPadName;
        private HeliPad mHeliPad;
        private HeliPadGuide mHeliPadGuide;

        [Header("Object")]
        [SerializeField]
        private string m_AppearEffectName;
        [SerializeField]
        private string m_TrackingMarkName;
        [SerializeField]
        private string m_ArrowLightName;
        private GameObject mAppearEffect;
        private Transform mTrackingMark;
        /// <summary>
        /// The child named "Line" under the tracking mark. ProccesTrackingMark stretches it from
        /// the ground or pad up to the drone's height.
        /// </summary>
        private LineRenderer mTrackingLine;

        [Header("Audio")]
        [SerializeField]
        private AudioSource m_BGM;
        /// <summary>
        /// One source is shared by every effect, so starting a clip in PlaySound cuts off whichever
        /// clip is playing.
        /// </summary>
        [SerializeField]
        private AudioSource m_EffectAudio;
        [SerializeField]
        private AudioClip clipBgm;
        [SerializeField]
        private AudioClip[] m_EffectClip;
        #endregion

        #region Instance
        private TutorialManager mTutorialManager;
        private RectTransform mCanvasRectTransform;
        private GameObject m_Popup;
        private Transform mStepDrone;
        private Transform mRotateDrone;
        private Animator mHandLeverAnimator;
        private TextAsset m_Text;
        private Vector3 m_vMainCameraPos;
        private Vector3 m_vMainCameraEuler;
        private Vector3 m_vDroneDefaultPos;
        private Vector3 m_vDroneDefaultEuler;
        private Vector3 m_vDroneRot;
        private Vector3 m_TrackingMarkPos;
        /// <summary>
        /// Only x and z are written. ChangeHeliPadPosition places the enabled pad at this world
        /// position and the minimap reads it. FindHelipadPosition refills it for the next move
        /// while the current pad is in use.
        /// </summary>
        private Vector3 createHelipadPos;
        /// <summary>
        /// World-to-minimap scale. A drone at world x 2 is drawn at minimap x 2 * 9.57447, about
        /// 19.15.
        /// </summary>
        private const float minimapRatioX = 9.57447f;
        private const float minimapRatioY = 9.57447f;
        private int m_nRotationStep;
        private int m_nFireworksCount;
        /// <summary>
        /// ChangeHeliPadPosition disables the pad at prevEnabledHelipadIndex and enables the one at
        /// currentEnabledHelipadIndex. FindHelipadPosition picks the current index from 0 to 2;
        /// until then it is 0.
        /// </summary>
        private int prevEnabledHelipadIndex;
        private int currentEnabledHelipadIndex;
        private int landingLimitTime;
        /// <summary>
        /// The last whole second LateUpdate drew for the timer. The seconds digits are redrawn, and
        /// the under-ten alert started, only when the new second differs from this one.
        /// </summary>
        private int lastPlayTime;
        /// <summary>
        /// Landings scored in game mode. It selects the time limit in CalculateLandingLimitTime and
        /// drops by one on every third timeout.
        /// </summary>
        private int currentLandingCount;
        /// <summary>
        /// Timeouts since the last scored landing or penalty. The third one resets it to zero and
        /// costs one landing.
        /// </summary>
        private int playtimeOverCount;
        /// <summary>
        /// Time.time at the start of the current touchdown countdown. CheckLanding completes the
        /// landing 3.5 seconds later.
        /// </summary>
        private float m_fCheckLandingTime;
        /// <summary>
        /// Seconds left to land in game mode. FixedUpdate counts it down only while
        /// isCheckLandingTime is set.
        /// </summary>
        private float checkPlayDeltaTime;
        private float checkLimitTime;
        /// <summary>
        /// m_isLanding keeps CheckLanding looping and stops DroneLanding from starting a second
        /// copy. m_isLandingCount marks that the touchdown countdown has begun.
        /// </summary>
        private bool m_isLanding;
        private bool m_isLandingCount;
        /// <summary>
        /// Setting this ends ProccesStopGuide and ProccesTakeoffGuide on their next frame. Each of
        /// them clears it when it starts.
        /// </summary>
        private bool isButtonGuideStop;
        private bool isEnabledTrackingMark;
        private bool isEnabledTutorialMiniMap;
        private bool isGameStart;
        /// <summary>
        /// Gates the countdown in FixedUpdate and the timeout branch in LateUpdate. It is cleared
        /// while a touchdown is being counted and after a success.
        /// </summary>
        private bool isCheckLandingTime;
        /// <summary>
        /// Set at start, after a success and after a timeout, so the next CalculateLandingLimitTime
        /// call issues a fresh limit. A failed touchdown leaves it clear, so the timer resumes
        /// where it paused.
        /// </summary>
        private bool isResetLandingTime;
        private bool isEnabledMenu;
        /// <summary>
        /// Set when a scored landing puts off the pad move until the next takeoff. This happens on
        /// every fifth landing and on every landing past 150.
        /// </summary>
        private bool isTakeoffChangeHelipad;
        /// <summary>
        /// True from a successful landing until the next takeoff. While it is set,
        /// DroneLanding(false) and LandingFail do nothing, so putting the drone back at its start
        /// is not counted as a failed landing.
        /// </summary>
        private bool isReadyFlight;
        private bool isTest;
        #endregion

        #region Intialization
        void Awake()
        {
            // The step drone, the decrease-score effect and ChangeUIDronePosition move a fixed
            // distance per frame, so their speed follows this frame rate.
            Application.targetFrameRate = 40;

            // In test mode the configured object names lose "(Clone)" before LinkObject looks them
            // up.
            TestScene m_TestScene = GameObject.Find("Test Scene").GetComponent<TestScene>();
            if (m_TestScene.m_Test)
            {
                ChangeObjectName();
            }

            mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();
            // The tutorial starts at pad 0. CheckLanding and ProccesTutorialStepTwo advance this
            // number.
            mTutorialManager.HeliPadNum = 0;
            
            StartCoroutine(WaitLoading( true ));
        }

        void Start()
        {
            // The canvas transform that SetTransform parents objects under.
            mCanvasRectTransform = GetComponent<RectTransform>();
            // The clip is only assigned here; InitScene starts playback.
            m_BGM.clip = clipBgm;
        }
        #endregion

        void FixedUpdate()
        {
            // InitScene clears isInitScene as its last step, and until then nothing below runs.
            if (isInitScene == true)
            {
                return;
            }

            // Only the game timer counts here. Inside FixedUpdate, Time.deltaTime is the fixed
            // step. While the pause menu holds Time.timeScale at 0, FixedUpdate is not called, so
            // the timer freezes.
            if (mTutorialManager.TutorialControl == false && isCheckLandingTime == true)
            {
                checkPlayDeltaTime -= Time.deltaTime;
            }

            // Lever axes are forwarded every physics step in both modes. In the scripted tutorial,
            // LateUpdate then overwrites the position along the axes that are pinned.
            mDroneControl.Move(m_Controller.LeftLever.LeverX, m_Controller.LeftLever.LeverY, m_Controller.RightLever.LeverX, m_Controller.RightLever.LeverY);
        }
        
        void LateUpdate()
        {
            if ( isInitScene == true )
            {
                return;
            }

            // Escape opens the pause menu only while it is closed, and the rest of this chain is
            // skipped that frame. Closing the menu goes through ButtonContinue.
            if (Input.GetKeyDown(KeyCode.Escape) == true && isEnabledMenu == false)
            {
                ButtonPlayMenu();
            }
            // 입력 처리
            else if (mTutorialManager.TutorialControl == true)
            {
                // Steps 1 to 3 are the scripted flight, where the drone is held to one axis at a
                // time. From step 4 the player flies freely between pads with the tracking mark
                // shown.
                if (mTutorialManager.TutorialStep < 4)
                {
                    ProccesTutorialStepOne();
                }
                else
                {
                    ProccesTutorialStepTwo();
                    ProccesTrackingMark();
                }

                // From step 4 the pads and the guide are put in flight state every frame. Before
                // that, the scripted steps handle them.
                if (mTutorialManager.TutorialStep > 3)
                {
                    mHeliPad.SetFlight(true);
                    mHeliPadGuide.SetFlight(true);
                }
                
            }
            else
            {
                mHeliPad.SetFlight(true);
                mHeliPadGuide.SetFlight(true);

                // Minimap Tracking Mark
                ProccesTrackingMark();

                // Example: with 12.345 seconds left, timeSec is 12 and resetMilSec is 345 (float
                // rounding can give 344), so the digits read 1 2 . 3 4 5.
                if (checkPlayDeltaTime > 0.0f)
                {
                    int timeSec = (int)checkPlayDeltaTime;
                    int resetMilSec = (int)((checkPlayDeltaTime - timeSec) * 1000f);
                    int timeMilSec3 = resetMilSec / 100;
                    int timeMilSec2 = resetMilSec % 100 / 10;
                    int timeMilSec1 = resetMilSec % 10;

                    if (lastPlayTime != timeSec)
                    {
                        // Below ten seconds a leading zero is drawn, and ProccesAlertTime pulses
                        // the ones digit once for each new second.
                        if (timeSec < 10)
                        {
                            SetNumGreenSprite(m_LimitSec[0], 0);
                            SetNumGreenSprite(m_LimitSec[1], timeSec);

                            StartCoroutine(ProccesAlertTime());
                        }
                        else
                        {
                            SetNumGreenSprite(m_LimitSec[0], timeSec / 10);
                            SetNumGreenSprite(m_LimitSec[1], timeSec % 10);
                        }
                    }

                    SetNumGreenSprite(m_LimitMilliSec[0], timeMilSec3);
                    SetNumGreenSprite(m_LimitMilliSec[1], timeMilSec2);
                    SetNumGreenSprite(m_LimitMilliSec[2], timeMilSec1);

                    lastPlayTime = timeSec;
                }
                else
                {
                    // A timeout is counted only while a countdown is active. After a success,
                    // checkPlayDeltaTime is zero but isCheckLandingTime is clear, so nothing is
                    // counted before the next takeoff.
                    if (isCheckLandingTime == true)
                    {
                        SetNumGreenSprite(m_LimitSec[0], 0);
                        SetNumGreenSprite(m_LimitSec[1], 0);
                        SetNumGreenSprite(m_LimitMilliSec[0], 0);
                        SetNumGreenSprite(m_LimitMilliSec[1], 0);
                        SetNumGreenSprite(m_LimitMilliSec[2], 0);

                        playtimeOverCount++;
                        isResetLandingTime = true;

                        // The pad moves to the spot FindHelipadPosition prepared. A new limit is
                        // issued at once because isResetLandingTime was just set, and
                        // CalculateLandingLimitTime also sets isCheckLandingTime again.
                        ChangeHeliPadPosition();
                        CalculateLandingLimitTime();

                        PlaySound((int)EffectClip.Clip_ResetCount, 1.0f);

                        // Every third timeout costs one landing, but the count never goes below
                        // zero. The effect coroutine shows the loss.
                        if (playtimeOverCount > 2)
                        {
                            playtimeOverCount = 0;

                            if (currentLandingCount > 0)
                            {
                                currentLandingCount--;
                            }

                            UpdateLandingScore();
                            StartCoroutine(ProccesDecreaseScoreEffect());
                        }
                    }
                }
            }
            
            // Proccess miniDrone
            ProccesMiniDrone();

            // Runs in both modes, after the drone has moved this frame.
            UiLorvovanRotationSynchronization();

            // Runs last, so the camera aims at the drone's final position for this frame.
            mMainCamera.LookAt(mDrone.position);
        }

        #region Button
        /// <summary>
        /// Undoes ButtonPlayMenu step by step. Setting Time.timeScale back to 1 restarts physics,
        /// the landing timer and any coroutines that rely on Time.deltaTime.
        /// </summary>
        public void ButtonContinue()
        {
            isEnabledMenu = false;

            m_ButtonPlayMenu.raycastTarget = true;
            m_PlayMenu.SetActive(false);

            m_Controller.TouchUnLock();
            mDroneControl.EngineSoundUnPause();

            m_BGM.UnPause();

            Time.timeScale = 1f;
        }

        public void ButtonExit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Time.timeScale is global and would stay at 0 in the next scene if it were not reset
        /// here.
        /// </summary>
        public void ButtonMenu()
        {
            Time.timeScale = 1f;
            LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, "MainMenu", false);
        }

        /// <summary>
        /// Setting Time.timeScale to 0 freezes physics, the landing timer and pending Invoke calls.
        /// The menu shows only the tutorial button that switches away from the saved mode.
        /// </summary>
        public void ButtonPlayMenu()
        {
            isEnabledMenu = true;

            m_ButtonPlayMenu.raycastTarget = false;
            m_PlayMenu.SetActive(true);

            m_Controller.TouchLock();
            mDroneControl.EngineSoundPause();

            if (GlobalInstance.Instance.SkipLandingTutorial == true)
            {
                m_ButtonTutorial.SetActive(true);
                m_ButtonTutorialSkip.SetActive(false);
            }
            else
            {
                m_ButtonTutorial.SetActive(false);
                m_ButtonTutorialSkip.SetActive(true);
            }

            m_BGM.Pause();

            Time.timeScale = 0f;
        }

        /// <summary>
        /// Both buttons save the flag and restart the scene. InitScene then reads the flag to
        /// choose between the tutorial and the game.
        /// </summary>
        public void ButtonTutorialSkip()
        {
            Time.timeScale = 1f;

            GlobalInstance.Instance.SkipLandingTutorial = true;
            SaveData.Instance.SavePlayData();

            LoadSceneManager.Instance.ReStartScene();
        }

        public void ButtonTutorial()
        {
            Time.timeScale = 1f;

            GlobalInstance.Instance.SkipLandingTutorial = false;
            SaveData.Instance.SavePlayData();

            LoadSceneManager.Instance.ReStartScene();
        }
        #endregion
        
        /// <summary>
        /// Issues a time limit from the current score, but only while isResetLandingTime is set,
        /// and then starts the countdown. Up to 75 landings the limit is 40 minus count/3, so 0
        /// gives 40, 10 gives 37 and 75 gives 15. Counts 76 to 99 give 15. From 100 it starts at 14
        /// and drops by one per ten landings, down to 10 at 141 and above.
        /// </summary>
        private void CalculateLandingLimitTime()
        {
            // Without this guard, a takeoff after a failed touchdown would refill the timer.
            if (isResetLandingTime == false)
            {
                return;
            }

            if (currentLandingCount > 99)
            {
                if (currentLandingCount < 111)
                {
                    checkPlayDeltaTime = 14f;
                }
                else if (currentLandingCount < 121)
                {
                    checkPlayDeltaTime = 13f;
                }
                else if (currentLandingCount < 131)
                {
                    checkPlayDeltaTime = 12f;
                }
                else if (currentLandingCount < 141)
                {
                    checkPlayDeltaTime = 11f;
                }
                else
                {
                    checkPlayDeltaTime = 10f;
                }
            }
            else if (currentLandingCount > 75)
            {
                checkPlayDeltaTime = 15f;
            }
            else
            {
                int dec = currentLandingCount / 3;
                checkPlayDeltaTime = 40f - dec;
            }

            isResetLandingTime = false;
            isCheckLandingTime = true;
        }

        /// <summary>
        /// Applies the pad index and position that FindHelipadPosition last prepared, then starts
        /// preparing the next ones. When the old and new index are equal, the same pad is disabled
        /// and then re-enabled at the new spot.
        /// </summary>
        private void ChangeHeliPadPosition()
        {
            mHeliPad.DisableHeliPad(prevEnabledHelipadIndex);
            mHeliPad.EnableHeliPad(currentEnabledHelipadIndex);

            mHeliPad.SetWorldPosition(currentEnabledHelipadIndex, createHelipadPos);
            ResetMiniMapHeliPad();

            prevEnabledHelipadIndex = currentEnabledHelipadIndex;

            StartCoroutine(FindHelipadPosition());
        }

        /// <summary>
        /// Removes "(Clone)" from the configured names so that GameObject.Find matches the scene
        /// objects.
        /// </summary>
        protected override void ChangeObjectName()
        {
            m_MainCameraName = m_MainCameraName.Replace("(Clone)", string.Empty);
            m_HeliPadName = m_HeliPadName.Replace("(Clone)", string.Empty);
            m_HeliPadName = m_HeliPadName.Replace("(Clone)", string.Empty);
            m_LorvovanName = m_LorvovanName.Replace("(Clone)", string.Empty);
            m_LightroneName = m_LightroneName.Replace("(Clone)", string.Empty);
        }

        /// <summary>
        /// Slides the rotating-drone UI root in two phases. First it moves 10 units left per frame
        /// until x passes -1100. Then it jumps to (0, 620, 0) and drops 4 units per frame, stopping
        /// at y 460. Starting from x 0, the first phase takes about 111 frames.
        /// </summary>
        private IEnumerator ChangeUIDronePosition()
        {
            bool isEnd = false;
            int step = 0;
            Vector3 vec = new Vector3(0, 0, 0);

            while (isEnd == false)
            {
                yield return null;

                if (step == 0)
                {
                    vec = m_UiRootRotateDrone.localPosition;
                    vec.x -= 10.0f;
                    m_UiRootRotateDrone.localPosition = vec;

                    if (vec.x < -1100)
                    {
                        step++;
                        m_UiRootRotateDrone.localPosition = new Vector3(0, 620, 0);
                    }
                }
                else if (step == 1)
                {
                    vec = m_UiRootRotateDrone.localPosition;
                    vec.y -= 4.0f;
                    m_UiRootRotateDrone.localPosition = vec;

                    if (vec.y <= 460)
                    {
                        vec.y = 460;
                        m_UiRootRotateDrone.localPosition = vec;

                        isEnd = true;
                    }
                }
            }
        }

        /// <summary>
        /// Touchdown countdown, started once per landing attempt by DroneLanding. Every frame the
        /// drone is on the ground adds to the count, and staying down for 3.5 seconds completes the
        /// landing. Lifting off earlier calls LandingFail, which clears m_isLanding and ends the
        /// loop.
        /// </summary>
        private IEnumerator CheckLanding()
        {
            float countTime = 0f;
            int soundCount = 0;
            while (m_isLanding == true)
            {
                if (mDroneControl.IsFlight == false)
                {
                    // countTime restarts after each sound and soundCount starts at 1 after the
                    // first frame. So the count sound plays on the first frame and again at about
                    // 1 and 2 seconds, and the success sound plays at about 3 seconds.
                    if (countTime >= 1.0f)
                    {
                        if (soundCount < 4)
                        {
                            if (soundCount == 3)
                                PlaySound((int)EffectClip.Clip_LandingSuccess, 1.0f);
                            else
                                PlaySound((int)EffectClip.Clip_Count, 1.0f);

                            countTime = 0f;
                            soundCount++;
                        }
                    }
                    
                    // First grounded frame. Clearing isCheckLandingTime pauses the game timer for
                    // the whole countdown.
                    if (m_isLandingCount == false)
                    {
                        isCheckLandingTime = false;
                        m_fCheckLandingTime = Time.time;
                        m_isLandingCount = true;

                        countTime = 0f;
                        soundCount++;

                        m_LandingCount.SetActive(true);
                        m_LandingCount.GetComponent<Animation>().Play("LandingCount");
                        PlaySound((int)EffectClip.Clip_Count, 1.0f);
                    }
                    else if (Time.time - m_fCheckLandingTime > 3.5f)
                    {
                        if (mTutorialManager.TutorialControl == true)
                        {
                            // Detailed steps 5, 11 and 18 are the hold-over-pad steps of the
                            // scripted flight, so they become 6, 12 and 19. In free flight, 20, 23
                            // and 26 become 21, 24 and 27.
                            mTutorialManager.TutorialDetailedStep++;

                            mDroneControl.Landing();

                            m_isLanding = false;
                            m_isLandingCount = false;
                            m_LandingCount.SetActive(false);

                            // Ready Flight Landing mode
                            if (mTutorialManager.TutorialDetailedStep == 19)
                            {
                                // Step 19 ends the scripted flight. The guide and the minimap go
                                // back to pad 0, where free flight begins.
                                mHeliPadGuide.SetHeliPadPosition(mHeliPad.GetLandingPosition(mTutorialManager.HeliPadNum));

                                createHelipadPos.x = mHeliPad.GetLandingPosition(0).x;
                                createHelipadPos.z = mHeliPad.GetLandingPosition(0).z;
                                ResetMiniMapHeliPad();

                                LandingSuccess();

                                m_Guide.gameObject.SetActive(false);
                            }
                            else if (mTutorialManager.TutorialDetailedStep == 27)
                            {
                                CompleteTutorial();
                            }
                            else if (mTutorialManager.TutorialDetailedStep > 19)
                            {
                                // Reached for steps 21 and 24. The guide moves to the next pad (1,
                                // then 2), and ProccesTutorialStepTwo enables that pad on a later
                                // frame.
                                mTutorialManager.HeliPadNum++;
                                mTutorialManager.TutorialStep++;
                                
                                mHeliPadGuide.SetHeliPadPosition(mHeliPad.GetLandingPosition(mTutorialManager.HeliPadNum));

                                StartCoroutine(ProccesStepUI());
                            }
                        }
                        else
                        {
                            // In game mode, every completed countdown scores through
                            // LandingSuccess.
                            LandingSuccess();
                        }
                    }

                    countTime += Time.deltaTime;
                }
                else
                {
                    // Lifting off during the countdown fails the attempt. Airborne frames before
                    // the countdown has started change nothing.
                    if (m_isLandingCount == true)
                    {
                        LandingFail();
                        if (isGameStart == true)
                        {
                            isCheckLandingTime = true;
                        }
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Casts 50 units straight down from the drone. It returns 0 or 1 for the named pad
        /// objects, 2 for any other collider tagged "HeliPad", and -1 when the ray hits nothing
        /// with that tag.
        /// </summary>
        private int CheckRaycastObject()
        {
            int helipadIndex = -1;

            RaycastHit hit;

            if (Physics.Raycast(mDrone.position, Vector3.down, out hit, 50))
            {
                if (hit.collider.tag.Equals("HeliPad") == true)
                {
                    if (hit.collider.gameObject.name.Equals("Pad 1-1") == true ||
                        hit.collider.gameObject.name.Equals("Gold Star") == true)
                    {
                        helipadIndex = 0;
                    }
                    else if (hit.collider.gameObject.name.Equals("Pad 2-1") == true ||
                            hit.collider.gameObject.name.Equals("Gift Box 2") == true)
                    {
                        helipadIndex = 1;
                    }
                    else
                    {
                        helipadIndex = 2;
                    }
                }
            }

            return helipadIndex;
        }

        /// <summary>
        /// Invoked two seconds after CompleteTutorial. MoveToLandingGame restarts the scene one
        /// second later, and since SkipLandingTutorial is now saved as true, the restarted scene
        /// opens the game.
        /// </summary>
        private void CloseCompleteText()
        {
            m_CompleteText.GetComponent<Animation>().Play("Complete_Close");
            m_FadeScreen.FadeOut(0, 1.0f);

            StartCoroutine(MoveToLandingGame());
        }

        /// <summary>
        /// Leaves tutorial control and puts the camera, drone and UI back to their start state.
        /// Touch input and the play menu button stay locked until the scene restarts.
        /// </summary>
        private void CompleteTutorial()
        {
            mTutorialManager.TutorialControl = false;
            
            // Pad 2 is the last tutorial pad.
            mHeliPad.DisableHeliPad(2);

            mHeliPadGuide.SetFlight(false);
            m_Controller.DisableControl();

            isButtonGuideStop = true;
            m_HandButtonGuide.SetActive(false);

            m_StepUI.SetActive(false);
            mStepDrone.gameObject.SetActive(false);

            InitMinimap();
            m_Guide.gameObject.SetActive(false);

            mTutorialManager.HeliPadNum = 0;

            // Clearing the drag callbacks stops later lever drags from reaching DisableLeverGuide.
            m_Controller.dragLeftLeverAction = null;
            m_Controller.dragRightLeverAction = null;

            mMainCamera.position = m_vMainCameraPos;
            mMainCamera.eulerAngles = m_vMainCameraEuler;

            mDrone.localPosition = m_vDroneDefaultPos;
            mDrone.localEulerAngles = m_vDroneDefaultEuler;
            
            m_Controller.TouchLock();
            m_ButtonPlayMenu.raycastTarget = false;

            GlobalInstance.Instance.SkipLandingTutorial = true;
            SaveData.Instance.SavePlayData();

            m_CompleteText.SetActive(true);

            m_BGM.Stop();
            PlaySound((int)EffectClip.Clip_Complete, 1.0f);

            Invoke("CloseCompleteText", 2.0f);
        }

        /// <summary>
        /// Invoked one second after LandingSuccess. It unlocks the touch input that LandingSuccess
        /// locked.
        /// </summary>
        private void DisableAppearEffect()
        {
            mAppearEffect.SetActive(false);
            m_Controller.TouchUnLock();
        }

        public void DisableCompleteText()
        {
            m_CompleteText.SetActive(false);
        }

        /// <summary>
        /// Both lever drag callbacks lead here. It sets the hand animation back to idle and stops
        /// the controller's lever animation.
        /// </summary>
        private void DisableLeverGuide()
        {
            mHandLeverAnimator.SetTrigger("idle");

            m_Controller.StopLeverAnimation();
        }

        private void DragLeftLeverAction()
        {
            DisableLeverGuide();
        }

        private void DragRightLeverAction()
        {
            DisableLeverGuide();
        }

        /// <summary>
        /// Entry point for landing reports. Passing true starts CheckLanding unless a copy is
        /// already running. Passing false cancels an attempt and resumes the game timer, but it is
        /// ignored between a successful landing and the next takeoff, while isReadyFlight is set.
        /// </summary>
        public void DroneLanding(bool isLanding)
        {
            if (isLanding == true)
            {
                if (m_isLanding == false)
                {
                    m_isLanding = true;
                    StartCoroutine(CheckLanding());
                }
            }
            else
            {
                if (isReadyFlight == false)
                {
                    if (m_isLanding == true)
                    {
                        LandingFail();
                    }

                    m_isLanding = false;
                    if (isGameStart == true)
                    {
                        isCheckLandingTime = true;
                    }
                }
            }
        }

        /// <summary>
        /// On its fifth call it resets the counter and cancels any pending Invoke of itself.
        /// </summary>
        private void EnableClearFireworks()
        {
            m_nFireworksCount++;
            if (m_nFireworksCount > 4)
            {
                m_nFireworksCount = 0;
                CancelInvoke("EnableClearFireworks");
            }
        }

        /// <summary>
        /// Swaps the button hand for the lever hand. The trigger name, such as "up", "forward" or
        /// "yaw", selects the animation on both the hand animator and the controller.
        /// </summary>
        private void EnableLeverGuide( string trigger )
        {
            m_HandButtonGuide.SetActive( false );

            PlayHandLeverAnimation( trigger );
            m_Controller.PlayLeverAmation(trigger);
        }

        // 중간 결과 UI Enable
        private IEnumerator EnableStepUI()
        {
            // Waits 1.5 seconds, then reveals one element roughly every tenth of a second: plate
            // 0, arrow 0, plate 1, and so on up to arrow 4 and plate 5. Next comes the step drone
            // at scale zero. The twelfth tick ends the loop, marks plate 0 as current and gives
            // the drone its visible scale, about 2.7 seconds after the start.
            bool isEnd = false;
            bool isEnabled = false;

            int count = 0;
            float checkTime = 0.0f;

            float waitTime = 0f;

            m_StepUI.SetActive(true);

            while (isEnd == false)
            {
                if (isEnabled == false)
                {
                    waitTime += Time.deltaTime;

                    if ( waitTime > 1.5f)
                    {
                        isEnabled = true;
                        waitTime = 0f;
                    }
                }
                else
                {
                    checkTime += Time.deltaTime;
                    if (checkTime > 0.1f)
                    {
                        switch (count)
                        {
                            case 0:
                                m_StepPlate[0].gameObject.SetActive(true);
                                break;
                            case 1:
                                m_StepArrow[0].gameObject.SetActive(true);
                                break;
                            case 2:
                                m_StepPlate[1].gameObject.SetActive(true);
                                break;
                            case 3:
                                m_StepArrow[1].gameObject.SetActive(true);
                                break;
                            case 4:
                                m_StepPlate[2].gameObject.SetActive(true);
                                break;
                            case 5:
                                m_StepArrow[2].gameObject.SetActive(true);
                                break;
                            case 6:
                                m_StepPlate[3].gameObject.SetActive(true);
                                break;
                            case 7:
                                m_StepArrow[3].gameObject.SetActive(true);
                                break;
                            case 8:
                                m_StepPlate[4].gameObject.SetActive(true);
                                break;
                            case 9:
                                m_StepArrow[4].gameObject.SetActive(true);
                                break;
                            case 10:
                                m_StepPlate[5].gameObject.SetActive(true);

                                mStepDrone.gameObject.SetActive(true);
                                // At scale zero the drone is active but not visible until the
                                // final tick.
                                mStepDrone.localScale = new Vector3(0, 0, 0);

                                break;
                            default:
                                isEnd = true;
                                m_StepPlate[0].sprite = m_StepPlateSprite[1];

                                mStepDrone.gameObject.SetActive(true);
                                // The two drone models need different scales: 1000 for Lorvovan, 1
                                // for the other.
                                if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
                                {
                                    mStepDrone.localScale = new Vector3(1000, 1000, 1000);
                                }
                                else
                                {
                                    mStepDrone.localScale = new Vector3(1, 1, 1);
                                }
                                break;
                        }
                        count++;
                        checkTime = 0.0f;
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Cancels any pending Invoke of this same method.
        /// </summary>
        private void EndClearFireworks()
        {
            CancelInvoke("EndClearFireworks");
        }

        /// <summary>
        /// Picks the next game pad one value per frame: x in [-2, 2], then z in [-3.5, 2.5], then a
        /// check. A pair inside the box x in (-0.7, 0.7), z in (-1.7, 0.7) is drawn again. After
        /// six rejections, the next check shifts the pair instead. For example, x 0.3 and z -1.0
        /// become x -1.7 and z 1.5. The index is drawn from 0 to 2, since integer Random.Range
        /// excludes 3. Results wait in createHelipadPos and currentEnabledHelipadIndex until
        /// ChangeHeliPadPosition uses them.
        /// </summary>
        private IEnumerator FindHelipadPosition()
        {
            bool isEnd = false;

            int count = 0;
            int retryCount = 0;

            while (isEnd == false)
            {
                yield return null;

                if (count == 0)
                {
                    createHelipadPos.x = Random.Range(-2f, 2f);
                    count++;
                }
                else if (count == 1)
                {
                    createHelipadPos.z = Random.Range(-3.5f, 2.5f);
                    count++;
                }
                else if (count == 2)
                {
                    if (retryCount > 5)
                    {
                        createHelipadPos.x = createHelipadPos.x < 0 ? 2f + createHelipadPos.x : -2f + createHelipadPos.x;
                        createHelipadPos.z = createHelipadPos.z < 0 ? 2.5f + createHelipadPos.z : -3.5f + createHelipadPos.z;
                        isEnd = true;

                        currentEnabledHelipadIndex = Random.Range(0, 3);
                    }
                    else if (createHelipadPos.x > -0.7f && createHelipadPos.x < 0.7f &&
                            createHelipadPos.z > -1.7f && createHelipadPos.z < 0.7f)
                    {
                        count = 0;
                        retryCount++;
                    }
                    else
                    {
                        isEnd = true;
                        currentEnabledHelipadIndex = Random.Range(0, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the saved best score. Below 100 it uses two digits, so 57 shows 5 7 and the third
        /// image stays hidden as InitScene left it. From 100 it uses three digits and shows the
        /// third image, so 123 shows 1 2 3.
        /// </summary>
        private void InitBestScore()
        {
            if (GlobalInstance.Instance.BestLandingScore < 100)
            {
                SetNumWhiteSprite(m_LandingBestScore[0], GlobalInstance.Instance.BestLandingScore / 10);
                SetNumWhiteSprite(m_LandingBestScore[1], GlobalInstance.Instance.BestLandingScore % 10);
            }
            else
            {
                int num3 = GlobalInstance.Instance.BestLandingScore / 100;
                int num2 = GlobalInstance.Instance.BestLandingScore % 100 / 10;
                int num1 = GlobalInstance.Instance.BestLandingScore % 10;

                SetNumWhiteSprite(m_LandingBestScore[0], num3);
                SetNumWhiteSprite(m_LandingBestScore[1], num2);
                SetNumWhiteSprite(m_LandingBestScore[2], num1);

                if (m_LandingBestScore[2].enabled == false)
                {
                    m_LandingBestScore[2].enabled = true;
                }
            }
        }

        /// <summary>
        /// Puts the minimap pad at createHelipadPos and the mini drone at the minimap origin.
        /// </summary>
        private void InitMinimap()
        {
            m_MiniHeliPad.localPosition = new Vector3(createHelipadPos.x * minimapRatioX, createHelipadPos.z * minimapRatioY, 0f);
            m_MiniDrone.localPosition = new Vector3(0f, 0f, 0f);
        }

        /// <summary>
        /// Wires the controller callbacks, stores the reset poses and selects the drone UI, then
        /// branches on SkipLandingTutorial. Clearing isInitScene at the end is what lets
        /// FixedUpdate and LateUpdate start.
        /// </summary>
        protected override void InitScene()
        {
            mHandLeverAnimator = m_HandLeverGuide.GetComponent<Animator>();
            m_Guide.gameObject.SetActive(value: false);

            // The effect stays at the drone's starting spot, which is where LandingSuccess puts
            // the drone back and shows the effect.
            mAppearEffect.transform.position = mDrone.position;
            mAppearEffect.SetActive( false );

            mTrackingMark.gameObject.SetActive(false);

            m_Controller.dragLeftLeverAction = new System.Action( DragLeftLeverAction );
            m_Controller.dragRightLeverAction = new System.Action( DragRightLeverAction );

            m_Controller.buttonTakeoffAction = new System.Action( OnButtonTakeoff );
            m_Controller.buttonLandingAction = new System.Action( OnButtonLanding );
            
            m_isLanding = false;

            mTutorialManager.TutorialControl = true;

            // The camera's reset pose is fixed here. The drone's reset pose is taken from wherever
            // it starts in the scene.
            m_vMainCameraPos = new Vector3( 0, 1.6f, -1 );
            m_vMainCameraEuler = new Vector3(57.88969f, 0, 0);
            m_vDroneDefaultPos = mDrone.localPosition;
            m_vDroneDefaultEuler = mDrone.localEulerAngles;
            
            mHeliPad.SetDrone(mDrone);
            mHeliPadGuide.SetDrone(mDrone);
            mHeliPadGuide.SetFlightGuide(m_Guide);

            // Pad 0's landing spot is the first tutorial pad. When the tutorial is skipped, it is
            // also where SkipTutorial places the first game pad.
            createHelipadPos.x = mHeliPad.GetLandingPosition(0).x;
            createHelipadPos.z = mHeliPad.GetLandingPosition(0).z;
            ResetMiniMapHeliPad();

            m_Controller.ShowLever();

            if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
            {
                mStepDrone = m_StepDrone[0];
                mRotateDrone = m_RotateDrone[0];
                m_RotateDrone[0].gameObject.SetActive(true);
            }
            else
            {
                mStepDrone = m_StepDrone[1];
                mRotateDrone = m_RotateDrone[1];
                m_RotateDrone[1].gameObject.SetActive(true);
            }
            
            mMainCamera.GetComponent<Camera>().enabled = true;
            GetComponent<Canvas>().worldCamera = mUICamera;

            // The third score digits stay hidden until a count reaches 100.
            m_LandingScore[2].enabled = false;
            m_LandingBestScore[2].enabled = false;

            // Lets the first game takeoff issue a limit; a score of zero gives 40 seconds.
            isResetLandingTime = true;
            currentLandingCount = 0;

            int index = GlobalInstance.Instance.GetLanguageIndex();

            // 설정에서 튜토리얼 스킵을 알게 되면 바로 게임으로 진입 안내문을 출력
            // 첨부터 튜토리얼 스킵설정이 되어 있어도 바로 게임으로 진입 안내문을 출력
            if (GlobalInstance.Instance.SkipLandingTutorial == true)
            {
                m_TextGameStart[index].SetActive(true);

                m_RootLimitTime.SetActive(true);
                m_RootScore.SetActive(true);

                // 튜토리얼 스킵을 설정
                SkipTutorial();
                InitBestScore();
            }
            // 튜토리얼 스킵을 설정 안된 상태면 바로 튜토리얼 진행
            else
            {
                m_TextTutorial[index].SetActive(true);

                StartTutorial();

                // 중간 단계 UI 출력
                StartCoroutine(EnableStepUI());
            }

            m_BGM.Play();
            isInitScene = false;
        }

        /// <summary>
        /// Cancels the current touchdown and resumes the game timer if the game has started. Does
        /// nothing between a success and the next takeoff.
        /// </summary>
        private void LandingFail()
        {
            if (isReadyFlight == true)
                return;

            m_isLanding = false;
            m_isLandingCount = false;

            if (isGameStart == true)
            {
                isCheckLandingTime = true;
            }

            m_LandingCount.SetActive(false);
        }

        /// <summary>
        /// Shared by both modes. It ends the attempt, puts the drone and camera back to their reset
        /// poses, locks touch and shows the appear effect. ShowDrone follows at 0.5 seconds and
        /// DisableAppearEffect at 1 second. isReadyFlight stays set until OnButtonTakeoff clears
        /// it.
        /// </summary>
        private void LandingSuccess()
        {
            m_isLanding = false;
            m_isLandingCount = false;
            isReadyFlight = true;

            // landing mode
            mDroneControl.Landing();
            m_Controller.TouchLock();

            m_LandingCount.SetActive(false);

            mHeliPad.SetFlight(false);
            mHeliPadGuide.SetFlight(false);
            mHeliPadGuide.InitGuide();

            // geme type
            if (mTutorialManager.TutorialControl == true)
            {
                // In the tutorial, a success only moves the step bar forward.
                StartCoroutine(ProccesStepUI());
            }
            else
            {
                // The timer is left at zero with isCheckLandingTime clear, so no timeout is
                // counted. The next takeoff issues a new limit.
                isResetLandingTime = true;
                isCheckLandingTime = false;

                // landing success
                playtimeOverCount = 0;

                checkPlayDeltaTime = 0f;
                currentLandingCount++;
                UpdateLandingScore();

                // On counts 5, 10, 15 and so on, and on every count past 150, the pad move waits
                // for the next takeoff. Other counts move the pad at once. The zero test never
                // holds here because the count was just incremented.
                if (currentLandingCount > 150)
                {
                    isTakeoffChangeHelipad = true;
                }
                else
                {
                    if (currentLandingCount == 0 || currentLandingCount % 5 != 0)
                    {
                        ChangeHeliPadPosition();
                    }
                    else
                    {
                        isTakeoffChangeHelipad = true;
                    }
                }
            }

            mMainCamera.position = m_vMainCameraPos;
            mMainCamera.eulerAngles = m_vMainCameraEuler;

            mDrone.localPosition = m_vDroneDefaultPos;
            mDrone.localEulerAngles = m_vDroneDefaultEuler;

            mAppearEffect.SetActive(true);
            Invoke("ShowDrone", 0.5f);
            Invoke("DisableAppearEffect", 1.0f);
        }

        /// <summary>
        /// Finds the scene objects by their configured names and keeps the drone that matches
        /// GlobalInstance.Instance.SelectDrone. The final increment of CurrentLinkObjectCount
        /// happens only after every lookup has run.
        /// </summary>
        protected override void LinkObject()
        {
            mMainCamera = GameObject.Find(m_MainCameraName).transform;
            mUICamera = GameObject.Find(m_UICameraName).GetComponent<Camera>();

            mHeliPad = GameObject.Find(m_HeliPadName).GetComponent<HeliPad>();
            mHeliPadGuide = GameObject.Find(m_HeliPadName).GetComponent<HeliPadGuide>();

            mAppearEffect = GameObject.Find(m_AppearEffectName);

            mTrackingMark = GameObject.Find(m_TrackingMarkName).transform;
            mTrackingLine = mTrackingMark.Find("Line").GetComponent<LineRenderer>();

            // GameObject.Find only returns active objects, so both drones must be active when this
            // runs; the unselected one is deactivated just after.
            GameObject pe = GameObject.Find(m_LorvovanName);
            GameObject lr = GameObject.Find(m_LightroneName);

            if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
            {
                mDrone = pe.transform;
                mDroneControl = pe.GetComponent<TutorialFlightControl>();
                
                lr.SetActive(false);
            }
            else
            {
                mDrone = lr.transform;
                mDroneControl = lr.GetComponent<TutorialFlightControl>();

                pe.SetActive(false);
            }

            FindAndRegisterFont(transform, GlobalInstance.Instance.UIFont);

            GlobalInstance.Instance.CurrentLinkObjectCount++;
        }

        /// <summary>
        /// Hides every rotating-drone UI object half a second after the completion text starts
        /// closing, then restarts the scene half a second later.
        /// </summary>
        private IEnumerator MoveToLandingGame()
        {
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < m_RotateDrone.Length; i++)
            {
                m_RotateDrone[i].gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(0.5f);
            Manager.LoadSceneManager.Instance.ReStartScene();
        }

        /// <summary>
        /// Ends any hand button guide and tells the drone to land. CheckLanding decides whether the
        /// landing counts, once DroneLanding reports the touchdown.
        /// </summary>
        private void OnButtonLanding()
        {
            isButtonGuideStop = true;

            mDroneControl.Landing();

            if (mTutorialManager.TutorialControl == true)
                m_Guide.gameObject.SetActive(false);
        }

        private void OnButtonTakeoff()
        {
            isButtonGuideStop = true;

            // Clearing this turns failed-landing handling back on for the new flight.
            isReadyFlight = false;

            mDroneControl.Takeoff();

            if (mTutorialManager.TutorialControl == true)
            {
                m_Guide.gameObject.SetActive(true);

                // In the scripted flight, the takeoffs at detailed steps 7 and 13 hand over from
                // pad 0 to pad 1 and from pad 1 to pad 2.
                if (mTutorialManager.TutorialDetailedStep < 19)
                {
                    if (mTutorialManager.TutorialDetailedStep == 7)
                    {
                        mHeliPad.DisableHeliPad(0);
                        mHeliPad.EnableHeliPad(1);
                    }
                    else if (mTutorialManager.TutorialDetailedStep == 13)
                    {
                        mHeliPad.DisableHeliPad(1);
                        mHeliPad.EnableHeliPad(2);
                    }

                    EnableLeverGuide("up");

                    m_Guide.PlayArrow(m_Guide.arrowUP);
                }

                mHeliPadGuide.SetFlight(true);

                for (int i = 0; i < m_TextTutorial.Length; i++)
                {
                    m_TextTutorial[i].SetActive(false);
                }
            }
            else
            {
                // The first game takeoff hides the start message and starts the first countdown.
                // Later takeoffs apply any pad move LandingSuccess put off, and after a success or
                // timeout they issue a fresh limit.
                if (isGameStart == false)
                {
                    isGameStart = true;

                    for (int i = 0; i < m_TextGameStart.Length; i++)
                    {
                        m_TextGameStart[i].SetActive(false);
                    }

                    CalculateLandingLimitTime();
                }
                else
                {
                    if (isTakeoffChangeHelipad == true)
                    {
                        isTakeoffChangeHelipad = false;
                        ChangeHeliPadPosition();
                    }
                    
                    CalculateLandingLimitTime();
                }
            }
        }

        private void PlayHandLeverAnimation( string trigger )
        {
            mHandLeverAnimator.SetTrigger(trigger);
        }
        
        /// <summary>
        /// Loads the clip at clipIndex, an EffectClip value, into the shared source and restarts
        /// it.
        /// </summary>
        private void PlaySound( int clipIndex, float vol, bool sndLoop = false )
        {
            m_EffectAudio.volume = vol;
            m_EffectAudio.loop = sndLoop;
            m_EffectAudio.clip = m_EffectClip[clipIndex];
            m_EffectAudio.Play();
        }

        /// <summary>
        /// Each frame it grows the seconds ones digit by 0.3 and fades it by 0.1. After about ten
        /// frames the digit is roughly four times its size at zero alpha, and then it snaps back to
        /// normal.
        /// </summary>
        private IEnumerator ProccesAlertTime()
        {
            bool isEnd = false;

            Transform tr = m_LimitSec[1].transform;
            Vector3 _scale = new Vector3(1f, 1f, 1f);
            Color _color = new Color(1f, 1f, 1f, 1f);

            PlaySound((int)EffectClip.Clip_TimeAlert, 1.0f);

            while (isEnd == false)
            {
                if (_color.a <= 0f)
                {
                    isEnd = true;

                    _color.a = 1f;
                    _scale.x = 1f;
                    _scale.y = 1f;
                }
                else
                {
                    _scale.x += 0.3f;
                    _scale.y += 0.3f;
                    _color.a -= 0.1f;
                }

                tr.localScale = _scale;
                m_LimitSec[1].color = _color;

                yield return null;
            }
        }

        /// <summary>
        /// Each frame it slides the effect down one unit and fades it by 0.01, until its anchored y
        /// reaches -160. It then restores the position and colour and hides the effect. The run
        /// length depends on the starting y: from 0 it takes 160 frames and is fully transparent
        /// after 100.
        /// </summary>
        private IEnumerator ProccesDecreaseScoreEffect()
        {
            bool isEnd = false;

            Vector2 defaultPos = m_DecreaseScoreEffect.anchoredPosition;
            Vector2 deltaPos = defaultPos;

            Color _color = new Color(1f, 1f, 1f, 1f);

            m_DecreaseScoreEffect.gameObject.SetActive(true);

            while (isEnd == false)
            {
                yield return null;

                deltaPos.y -= 1.0f;
                _color.a -= 0.01f;

                m_DecreaseScoreEffect.anchoredPosition = deltaPos;
                m_DecreaseScore[0].color = _color;
                m_DecreaseScore[1].color = _color;

                if (deltaPos.y <= -160f)
                {
                    isEnd = true;
                }
            }

            _color.a = 1f;
            m_DecreaseScore[0].color = _color;
            m_DecreaseScore[1].color = _color;

            m_DecreaseScoreEffect.anchoredPosition = defaultPos;
            m_DecreaseScoreEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps the drone's local x and z onto the minimap with the same ratios used for the pad.
        /// </summary>
        private void ProccesMiniDrone()
        {
            float miniDroneX = (mDrone.localPosition.x * minimapRatioX);
            float miniDroneZ = (mDrone.localPosition.z * minimapRatioY);

            m_MiniDrone.localPosition = new Vector3(miniDroneX, miniDroneZ, 0f);

            // The yaw is negated because a UI z rotation turns the icon the opposite way from a y
            // rotation seen from above.
            m_MiniDrone.localEulerAngles = new Vector3(0, 0, -mDrone.localEulerAngles.y);
        }

        /// <summary>
        /// Shows the direction arrow for the detailed step just entered and stops the previous one.
        /// Steps 6, 12 and anything above 19 leave the arrows as they are.
        /// </summary>
        private void ProccesStepOneArrow()
        {
            switch (mTutorialManager.TutorialDetailedStep)
            {
                case 1:
                    m_Guide.PlayArrow(m_Guide.arrowUP);
                    break;
                case 2:
                    m_Guide.StopArrow(m_Guide.arrowUP);
                    m_Guide.PlayArrow(m_Guide.arrowFront);
                    break;
                case 3:
                    m_Guide.StopArrow(m_Guide.arrowFront);
                    m_Guide.PlayArrow(m_Guide.arrowRight);
                    break;
                case 4:
                    m_Guide.StopArrow(m_Guide.arrowRight);
                    m_Guide.PlayArrow(m_Guide.arrowDown);
                    break;
                case 5:
                case 11:
                case 19:
                    m_Guide.StopArrow(m_Guide.arrowDown);
                    break;
                case 7:
                case 13:
                    m_Guide.PlayArrow(m_Guide.arrowUP);
                    break;
                case 8:
                    m_Guide.StopArrow(m_Guide.arrowUP);
                    m_Guide.PlayArrow(m_Guide.arrowLeft);
                    break;
                case 9:
                    m_Guide.StopArrow(m_Guide.arrowLeft);
                    m_Guide.PlayArrow(m_Guide.arrowFront);
                    break;
                case 10:
                    m_Guide.StopArrow(m_Guide.arrowFront);
                    m_Guide.PlayArrow(m_Guide.arrowDown);
                    break;
                case 14:
                    m_Guide.StopArrow(m_Guide.arrowUP);
                    m_Guide.PlayArrow(m_Guide.arrowBack);
                    break;
                case 15:
                    m_Guide.StopArrow(m_Guide.arrowBack);
                    break;
                case 16:
                    m_Guide.PlayArrow(m_Guide.arrowFront);
                    break;
                case 17:
                    m_Guide.StopArrow(m_Guide.arrowFront);
                    m_Guide.PlayArrow(m_Guide.arrowDown);
                    break;
                case 18:
                    m_Guide.StopArrow(m_Guide.arrowDown);
                    break;
            }
        }

        // 중간 결과 UI 진행 처리.
        private IEnumerator ProccesStepUI()
        {
            // Slides the step drone right by 2 units at the end of each frame until it reaches the
            // slot of the finished step. TutorialStep 2 targets x -330, 3 targets -120, 4 targets
            // 90, 5 targets 300 and any other step 510, so slots are 210 apart. On arrival, plate
            // TutorialStep-2 is marked finished, dimmed to half alpha and its arrow hidden. The
            // next plate becomes current unless the step is 6. Example: step 3 gives index 1, so
            // plate 1 finishes and plate 2 becomes current.
            bool isEnd = false;

            float targetPos = (mTutorialManager.TutorialStep == 2 ? -330f :
                        (mTutorialManager.TutorialStep == 3 ? -120f :
                        (mTutorialManager.TutorialStep == 4 ? 90f :
                        (mTutorialManager.TutorialStep == 5 ? 300f : 510f))));

            int index = mTutorialManager.TutorialStep - 2;

            Vector3 pos = new Vector3(0f, 0f, 0f);
            Color _color = new Color(1f, 1f, 1f, 0.5f);
            WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

            while (isEnd == false)
            {
                yield return _waitForEndOfFrame;

                pos = mStepDrone.localPosition;
                pos.x += 2f;

                if (pos.x >= targetPos)
                {
                    pos.x = targetPos;

                    if (mTutorialManager.TutorialStep != 6)
                    {
                        m_StepPlate[index].sprite = m_StepPlateSprite[0];
                        m_StepPlate[index + 1].sprite = m_StepPlateSprite[1];
                    }
                    else
                    {
                        m_StepPlate[index].sprite = m_StepPlateSprite[0];
                    }

                    m_StepPlate[index].color = _color;
                    m_StepArrow[index].SetActive(false);

                    isEnd = true;
                }

                mStepDrone.localPosition = pos;
            }

            // The next arrow starts animating only when a plate follows it. With six plates, this
            // holds for index 0 to 3.
            if (( index + 1 ) < m_StepPlate.Length - 1 )
            {
                m_StepArrow[index + 1].GetComponent<Animation>().enabled = true;
            }
        }

        // 조종손잡이 멈춤 가이드 진행
        private IEnumerator ProccesStopGuide()
        {
            // Blinks the hand between up and down, showing up for one second and down for 1.5
            // seconds, and highlights the controller's stop button while it is down. It runs until
            // isButtonGuideStop is set. checkTime starts at Time.time, so once the scene has run
            // for over a second, the first switch to down happens on the first frame.
            bool isEnd = false;
            bool isButtonOn = false;

            float checkTime = Time.time;

            isButtonGuideStop = false;
            m_HandButtonGuide.SetActive(true);

            m_HandButtonGuideDown.SetActive(false);
            m_HandButtonGuideUp.SetActive(true);

            while (isEnd == false)
            {
                yield return null;
                checkTime += Time.deltaTime;

                if (isButtonGuideStop)
                {
                    isEnd = true;
                    m_HandButtonGuide.SetActive(false);
                }
                else
                {
                    if (isButtonOn == false && checkTime >= 1f)
                    {
                        isButtonOn = true;
                        checkTime = 0f;

                        m_HandButtonGuideDown.SetActive(true);
                        m_HandButtonGuideUp.SetActive(false);

                        m_Controller.EnablePressStopButton();
                    }
                    else
                    {
                        if (isButtonOn == true && checkTime >= 1.5f)
                        {
                            isButtonOn = false;
                            checkTime = 0f;

                            m_HandButtonGuideDown.SetActive(false);
                            m_HandButtonGuideUp.SetActive(true);

                            m_Controller.DisablePressStopButton();
                        }
                    }
                }
            }
        }

        // 이륙가이드 진행
        private IEnumerator ProccesTakeoffGuide()
        {
            // Same pattern for the takeoff button. The up hand appears after the first half
            // second, or on the first frame once Time.time is past that, because checkTime starts
            // there. Then up and down alternate every 1.5 seconds, with the takeoff button
            // highlighted while the hand is down.
            bool isEnd = false;
            bool isStart = false;
            bool isButtonOn = false;

            float checkTime = Time.time;

            isButtonGuideStop = false;
            m_HandButtonGuide.SetActive(true);

            m_HandButtonGuideDown.SetActive(false);
            m_HandButtonGuideUp.SetActive(false);

            while (isEnd == false)
            {
                yield return null;

                checkTime += Time.deltaTime;

                if (isButtonGuideStop)
                {
                    isEnd = true;
                    m_HandButtonGuide.SetActive(false);
                }
                else
                {
                    if ( isStart == false && checkTime >= 0.5f)
                    {
                        isStart = true;
                        checkTime = 0.0f;

                        m_HandButtonGuideUp.SetActive(true);
                    }
                    else
                    {
                        if (isButtonOn == false && checkTime >= 1.5f)
                        {
                            isButtonOn = true;
                            checkTime = 0f;

                            m_HandButtonGuideUp.SetActive(false);
                            m_HandButtonGuideDown.SetActive(true);

                            m_Controller.EnablePressTakeoffButton();
                        }
                        else
                        {
                            if (isButtonOn == true && checkTime >= 1.5f)
                            {
                                isButtonOn = false;
                                checkTime = 0f;

                                m_HandButtonGuideUp.SetActive(true);
                                m_HandButtonGuideDown.SetActive(false);

                                m_Controller.DisablePressTakeoffButton();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the drone flies, places the mark under it. The mark sits 0.04 above the landing
        /// height of the pad the ray hits, or at y 0 otherwise. The line runs from there up to the
        /// drone's height. The mark is shown or hidden only when the flight state changes.
        /// </summary>
        private void ProccesTrackingMark()
        {
            if (mDroneControl.IsFlight == true)
            {
                if (isEnabledTrackingMark == false)
                {
                    isEnabledTrackingMark = true;
                    mTrackingMark.gameObject.SetActive(true);
                }

                float height = 0f;
                int contactHeliPad = CheckRaycastObject();

                if (contactHeliPad != -1)
                {
                    height = mHeliPad.GetLandingPosition(contactHeliPad).y + 0.04f;
                }

                m_TrackingMarkPos = mTrackingMark.position;
                m_TrackingMarkPos.x = mDrone.position.x;
                // When no pad is below, height stays 0, so the line also starts at ground level.
                m_TrackingMarkPos.y = contactHeliPad != -1 ? height : 0;
                m_TrackingMarkPos.z = mDrone.position.z;

                mTrackingMark.position = m_TrackingMarkPos;
                mTrackingLine.SetPosition(0, new Vector3(m_TrackingMarkPos.x, height, m_TrackingMarkPos.z));
                mTrackingLine.SetPosition(1, new Vector3(m_TrackingMarkPos.x, mDrone.position.y, m_TrackingMarkPos.z));
            }
            else
            {
                if (isEnabledTrackingMark == true)
                {
                    isEnabledTrackingMark = false;
                    mTrackingMark.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Scripted flight for detailed steps 1 to 19. Each step pins the drone to one axis of
        /// travel, clamps how far it can go and advances once the target is reached, switching the
        /// lever guide. The clamped position is written back every frame, after FixedUpdate's Move.
        /// landingPositionY is the cruise height above a pad, and landingVelocityY is the height at
        /// which the descent step hands over to the hold step.
        /// </summary>
        private void ProccesTutorialStepOne()
        {
            Vector3 pos = mDrone.position;
            const float landingPositionY = 0.9f;
            const float landingVelocityY = 0.07f;

            switch (mTutorialManager.TutorialDetailedStep)
            {
                case 1:  // 아래에서 위로 Y축 1M 이동
                    if (pos.y >= mHeliPad.GetLandingPosition(0).y + landingPositionY)
                    {
                        mTutorialManager.TutorialDetailedStep = mTutorialManager.TutorialDetailedStep == 1 ? 2 : 14;

                        ProccesStepOneArrow();
                        EnableLeverGuide("forward");
                    }

                    // While climbing, x is pinned to 0 and z to the start position.
                    pos.x = 0f;
                    pos.z = m_vDroneDefaultPos.z;

                    break;
                case 2:  // 직선으로 전진
                    if (pos.z >= mHeliPad.GetLandingPosition(0).z)
                    {
                        mTutorialManager.TutorialDetailedStep = 3;

                        ProccesStepOneArrow();
                        EnableLeverGuide("right");
                    }

                    // Height is held at cruise level and z is clamped between the start and pad 0,
                    // so only forward travel has any effect.
                    pos.x = 0;
                    pos.y = mHeliPad.GetLandingPosition(0).y + landingPositionY;
                    pos.z = pos.z < m_vDroneDefaultPos.z ? m_vDroneDefaultPos.z : pos.z > mHeliPad.GetLandingPosition(0).z ? mHeliPad.GetLandingPosition(0).z : pos.z;

                    break;
                case 3:  // 직선으로 오른쪽 진행.
                    if (pos.x >= mHeliPad.GetLandingPosition(0).x)
                    {
                        mTutorialManager.TutorialDetailedStep = 4;

                        ProccesStepOneArrow();
                        EnableLeverGuide("down");
                    }

                    // x is clamped between 0 and pad 0's x, so the drone can only move right.
                    pos.x = pos.x < 0 ? 0 : pos.x > mHeliPad.GetLandingPosition(0).x ? mHeliPad.GetLandingPosition(0).x : pos.x;
                    pos.y = mHeliPad.GetLandingPosition(0).y + landingPositionY;
                    pos.z = mHeliPad.GetLandingPosition(0).z;

                    break;
                case 4:  // 조금 내려오면서 진행
                    if ( pos.y < mHeliPad.GetLandingPosition(0).y + landingVelocityY)
                    {
                        mTutorialManager.TutorialDetailedStep = 5;

                        ProccesStepOneArrow();
                        StartCoroutine(ProccesStopGuide());
                    }

                    pos.x = mHeliPad.GetLandingPosition(0).x;
                    // The descent only caps the height at cruise level. Dropping below
                    // landingVelocityY moves on to step 5 and starts the stop guide.
                    pos.y = pos.y > mHeliPad.GetLandingPosition(0).y + landingPositionY ? mHeliPad.GetLandingPosition(0).y + landingPositionY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(0).z;

                    break;
                case 5:
                    // The hold step keeps the drone just above pad 0 until CheckLanding completes
                    // the touchdown and raises the step to 6.
                    pos.x = mHeliPad.GetLandingPosition(0).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(0).y + landingVelocityY ? mHeliPad.GetLandingPosition(0).y + landingVelocityY : pos.y ;
                    pos.z = mHeliPad.GetLandingPosition(0).z;
                    break;
                case 6:
                case 12:
                    // Steps 6 and 12 last a single frame. They move the step bar, point the
                    // minimap at the next pad (pad 1 after step 6, pad 2 after step 12) and start
                    // the takeoff guide, leaving step 7 or 13 waiting for takeoff.
                    mTutorialManager.TutorialStep = mTutorialManager.TutorialDetailedStep == 6 ? 2 : 3;
                    mTutorialManager.TutorialDetailedStep = mTutorialManager.TutorialDetailedStep == 6 ? 7 : 13;

                    int iLanding = (mTutorialManager.TutorialStep == 2 ? 1 : 2);
                    createHelipadPos.x = mHeliPad.GetLandingPosition(iLanding).x;
                    createHelipadPos.z = mHeliPad.GetLandingPosition(iLanding).z;
                    ResetMiniMapHeliPad();

                    ProccesStepOneArrow();

                    StartCoroutine(ProccesStepUI());
                    StartCoroutine(ProccesTakeoffGuide());

                    break;

                case 7:  // 위로 1M 올라오기.
                    if (pos.y >= mHeliPad.GetLandingPosition(1).y + landingPositionY)
                    {
                        mTutorialManager.TutorialDetailedStep = 8;

                        ProccesStepOneArrow();
                        EnableLeverGuide("left");
                    }

                    // The climb holds the drone over pad 0 and caps it at cruise height above pad
                    // 1.
                    pos.x = mHeliPad.GetLandingPosition(0).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(1).y + landingPositionY ? mHeliPad.GetLandingPosition(1).y + landingPositionY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(0).z;
                    break;
                case 8:
                    if (pos.x <= mHeliPad.GetLandingPosition(1).x)
                    {
                        mTutorialManager.TutorialDetailedStep = 9;

                        ProccesStepOneArrow();
                        EnableLeverGuide("forward");
                    }

                    // x is clamped between pad 0 and pad 1, so the drone can only move left.
                    pos.x = pos.x > mHeliPad.GetLandingPosition(0).x ? mHeliPad.GetLandingPosition(0).x : pos.x < mHeliPad.GetLandingPosition(1).x ? mHeliPad.GetLandingPosition(1).x : pos.x;
                    pos.y = mHeliPad.GetLandingPosition(1).y + landingPositionY;
                    pos.z = mHeliPad.GetLandingPosition(0).z;
                    break;
                case 9:
                    if (pos.z >= mHeliPad.GetLandingPosition(1).z)
                    {
                        mTutorialManager.TutorialDetailedStep = 10;

                        ProccesStepOneArrow();
                        EnableLeverGuide("down");
                    }

                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = mHeliPad.GetLandingPosition(1).y + landingPositionY;
                    pos.z = pos.z < mHeliPad.GetLandingPosition(0).z ? mHeliPad.GetLandingPosition(0).z : pos.z > mHeliPad.GetLandingPosition(1).z ? mHeliPad.GetLandingPosition(1).z : pos.z;
                    break;
                case 10:
                    if (pos.y < mHeliPad.GetLandingPosition(1).y + landingVelocityY)
                    {
                        mTutorialManager.TutorialDetailedStep = 11;

                        ProccesStepOneArrow();
                        StartCoroutine(ProccesStopGuide());
                    }

                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(1).y + landingPositionY ? mHeliPad.GetLandingPosition(1).y + landingPositionY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(1).z;
                    break;
                case 11:
                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(1).y + landingVelocityY ? mHeliPad.GetLandingPosition(1).y + landingVelocityY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(1).z;
                    break;

                case 13:  // 위로 1M 올라오기.
                    if (pos.y >= mHeliPad.GetLandingPosition(2).y + landingPositionY)
                    {
                        mTutorialManager.TutorialDetailedStep = 14;

                        ProccesStepOneArrow();
                        EnableLeverGuide("backward");
                    }
                    
                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(2).y + landingPositionY ? mHeliPad.GetLandingPosition(2).y + landingPositionY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(1).z;
                    break;
                case 14:
                    if (pos.z <= mHeliPad.GetLandingPosition(2).z)
                    {
                        mTutorialManager.TutorialDetailedStep = 15;

                        ProccesStepOneArrow();
                        EnableLeverGuide("yaw");
                    }

                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = mHeliPad.GetLandingPosition(2).y + landingPositionY;
                    // Only the upper bound on z is kept, so the drone backs away from pad 1 until
                    // it passes pad 2's z.
                    pos.z = pos.z > mHeliPad.GetLandingPosition(1).z ? mHeliPad.GetLandingPosition(1).z : pos.z;
                    break;
                case 15:  // YAW
                    pos.x = mHeliPad.GetLandingPosition(1).x;
                    pos.y = mHeliPad.GetLandingPosition(2).y + landingPositionY;
                    pos.z = mHeliPad.GetLandingPosition(2).z;

                    // The step passes when the local yaw is between 258 and 262 degrees, and the
                    // yaw is then snapped to -90.
                    float yRotate = mDrone.localEulerAngles.y;

                    if (yRotate > 258 && yRotate < 262)
                    {
                        mTutorialManager.TutorialDetailedStep = 16;

                        ProccesStepOneArrow();

                        Vector3 vec = mDrone.localEulerAngles;
                        vec.y = -90f;
                        mDrone.localEulerAngles = vec;

                        EnableLeverGuide("forward");
                    }

                    break;
                case 16:
                    if (pos.x < mHeliPad.GetLandingPosition(2).x)
                    {
                        mTutorialManager.TutorialDetailedStep = 17;

                        ProccesStepOneArrow();
                        EnableLeverGuide("down");
                    }

                    // After the turn, forward travel runs along decreasing x, clamped between pad
                    // 2 and pad 1.
                    pos.x = pos.x < mHeliPad.GetLandingPosition(2).x ? mHeliPad.GetLandingPosition(2).x : pos.x > mHeliPad.GetLandingPosition(1).x ? mHeliPad.GetLandingPosition(1).x : pos.x;
                    pos.y = mHeliPad.GetLandingPosition(2).y + landingPositionY;
                    pos.z = mHeliPad.GetLandingPosition(2).z;
                    break;
                case 17:
                    if (pos.y < mHeliPad.GetLandingPosition(2).y + landingVelocityY)
                    {
                        mTutorialManager.TutorialDetailedStep = 18;

                        ProccesStepOneArrow();
                        StartCoroutine(ProccesStopGuide());
                    }

                    pos.x = mHeliPad.GetLandingPosition(2).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(2).y + landingPositionY ? mHeliPad.GetLandingPosition(2).y + landingPositionY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(2).z;
                    break;
                case 18:
                    pos.x = mHeliPad.GetLandingPosition(2).x;
                    pos.y = pos.y > mHeliPad.GetLandingPosition(2).y + landingVelocityY ? mHeliPad.GetLandingPosition(2).y + landingVelocityY : pos.y;
                    pos.z = mHeliPad.GetLandingPosition(2).z;
                    break;
                case 19:  // 튜토리얼 종료. 게임 진행
                    // Starts free flight back to pad 0, with only pad 0 enabled. TutorialStep 4
                    // sends LateUpdate to ProccesTutorialStepTwo from the next frame on.
                    mTutorialManager.TutorialStep = 4;
                    mTutorialManager.TutorialDetailedStep = 20;
                    mTutorialManager.EnabledTrackingMark = true;
                    mTutorialManager.HeliPadNum = 0;

                    StartCoroutine(ProccesStepUI());

                    mHeliPad.EnableHeliPad(0);
                    mHeliPad.DisableHeliPad(1);
                    mHeliPad.DisableHeliPad(2);

                    break;
            }

            mDrone.localPosition = pos;
        }

        // 인게임에서 특정 지점 도착 시 조종단계에서 조종단계로 변경
        private void ProccesTutorialStepTwo()
        {
            // Free-flight steps. Steps 21 and 24 enable the next pad and point the minimap at it
            // once CheckLanding has raised HeliPadNum. Steps 22 and 25 disable the pad just left
            // once the drone is airborne. Steps 20, 23 and 26 wait for CheckLanding to advance
            // them.
            switch ( mTutorialManager.TutorialDetailedStep )
            {
                case 21:
                    if (mTutorialManager.HeliPadNum == 1)
                    {
                        mHeliPad.EnableHeliPad(1);
                        mTutorialManager.TutorialDetailedStep++;

                        createHelipadPos.x = mHeliPad.GetLandingPosition(1).x;
                        createHelipadPos.z = mHeliPad.GetLandingPosition(1).z;
                        ResetMiniMapHeliPad();
                    }

                    break;
                case 22:
                    if (mDroneControl.IsFlight == true)
                    {
                        mHeliPad.DisableHeliPad(0);
                        mTutorialManager.TutorialDetailedStep += 1;
                    }

                    break;
                case 24:
                    if ( mTutorialManager.HeliPadNum == 2 )
                    {
                        mHeliPad.EnableHeliPad(2);
                        mTutorialManager.TutorialDetailedStep++;

                        createHelipadPos.x = mHeliPad.GetLandingPosition(2).x;
                        createHelipadPos.z = mHeliPad.GetLandingPosition(2).z;
                        ResetMiniMapHeliPad();

                        StartCoroutine(FindHelipadPosition());
                    }

                    break;
                case 25:
                    if (mDroneControl.IsFlight == true)
                    {
                        mHeliPad.DisableHeliPad(1);
                        mTutorialManager.TutorialDetailedStep += 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// World x maps to minimap x and world z to minimap y.
        /// </summary>
        private void ResetMiniMapHeliPad()
        {
            m_MiniHeliPad.localPosition = new Vector3(createHelipadPos.x * minimapRatioX, createHelipadPos.z * minimapRatioY, 0f);
        }

        /// <summary>
        /// Values outside 0 to 9 leave the previous sprite in place.
        /// </summary>
        private void SetNumGreenSprite(Image img, int num)
        {
            if (num < 0 || num > 9)
                return;

            img.sprite = m_GreenNumber[num];
        }

        private void SetNumWhiteSprite(Image img, int num)
        {
            if (num < 0 || num > 9)
                return;

            img.sprite = m_WhiteNumber[num];
        }

        /// <summary>
        /// Reparents the transform under the canvas with unit scale and a local position of (0, 0,
        /// -700).
        /// </summary>
        private void SetTransform(RectTransform trans)
        {
            trans.SetParent(mCanvasRectTransform.transform);

            trans.localScale = new Vector3(1, 1, 1);
            trans.localPosition = new Vector3(0, 0, -700);
        }

        /// <summary>
        /// Invoked 0.5 seconds after LandingSuccess. The CancelInvoke drops any other pending call,
        /// and in game mode the timer display is zeroed.
        /// </summary>
        private void ShowDrone()
        {
            CancelInvoke("ShowDrone");

            if (isGameStart == true)
            {
                // The next countdown redraws its seconds from its first frame.
                lastPlayTime = -1;
                SetNumGreenSprite(m_LimitSec[0], 0);
                SetNumGreenSprite(m_LimitSec[1], 0);
                SetNumGreenSprite(m_LimitMilliSec[0], 0);
                SetNumGreenSprite(m_LimitMilliSec[1], 0);
                SetNumGreenSprite(m_LimitMilliSec[2], 0);
            }
        }

        // Tutorial을 스킵하라는 데이터가 저장되어 있으면 실행됨.
        private void SkipTutorial()
        {
            // Sets up game mode. Tutorial UI and guides are turned off and every pad is disabled.
            // Then the first game pad is enabled at createHelipadPos, which is pad 0's landing
            // spot from InitScene, using currentEnabledHelipadIndex, which is still 0 here.
            // FindHelipadPosition then prepares the pad for the first move.
            mTutorialManager.TutorialControl = false;
            mTutorialManager.HeliPadNum = 0;

            isButtonGuideStop = true;
            mHeliPad.DisableHeliPad(0);
            mHeliPad.DisableHeliPad(1);
            mHeliPad.DisableHeliPad(2);

            m_HandButtonGuide.SetActive(false);
            mHeliPadGuide.SetFlight(false);

            m_Guide.gameObject.SetActive(false);

            m_StepUI.SetActive(false);
            mStepDrone.gameObject.SetActive(false);

            InitMinimap();
            DisableLeverGuide();

            m_Controller.DisableControl();
            m_Controller.dragLeftLeverAction = null;
            m_Controller.dragRightLeverAction = null;
            
            mHeliPad.EnableHeliPad(currentEnabledHelipadIndex);
            mHeliPad.SetWorldPosition(currentEnabledHelipadIndex, createHelipadPos);

            ResetMiniMapHeliPad();
            prevEnabledHelipadIndex = currentEnabledHelipadIndex;

            StartCoroutine(FindHelipadPosition());

            mMainCamera.position = m_vMainCameraPos;
            mMainCamera.eulerAngles = m_vMainCameraEuler;

            mDrone.localPosition = m_vDroneDefaultPos;
            mDrone.localEulerAngles = m_vDroneDefaultEuler;
        }

        /// <summary>
        /// Starts at step 1 with only pad 0 active and the takeoff guide running.
        /// ProccesTakeoffGuide clears the isButtonGuideStop value set here when it starts.
        /// </summary>
        private void StartTutorial()
        {
            mMainCamera.position = m_vMainCameraPos;
            isButtonGuideStop = true;

            mTutorialManager.TutorialStep = 1;
            mTutorialManager.TutorialDetailedStep = 1;

            mHeliPad.DisableHeliPad(1);
            mHeliPad.DisableHeliPad(2);

            StartCoroutine(ProccesTakeoffGuide());
        }

        /// <summary>
        /// Turns the selected drone's UI model, whichever drone it is, to the drone's yaw relative
        /// to the camera, so the model matches what the player sees.
        /// </summary>
        private void UiLorvovanRotationSynchronization()
        {
            Vector3 ve = mDrone.localEulerAngles;
            ve.y = mDrone.localEulerAngles.y - mMainCamera.localEulerAngles.y;

            mRotateDrone.localEulerAngles = ve;
        }

        /// <summary>
        /// Draws currentLandingCount. At 0 it shows zeros with the third digit hidden. Below 100 it
        /// shows two digits, so 7 shows 0 7. From 100 it shows three digits.
        /// </summary>
        private void UpdateLandingScore()
        {
            int num3 = 0;
            int num2 = 0;
            int num1 = 0;

            if ( currentLandingCount == 0 )
            {
                SetNumWhiteSprite(m_LandingScore[0], 0);
                SetNumWhiteSprite(m_LandingScore[1], 0);
                SetNumWhiteSprite(m_LandingScore[2], 0);
                m_LandingScore[2].enabled = false;
            }
            else
            {
                if (currentLandingCount < 100)
                {
                    SetNumWhiteSprite(m_LandingScore[0], (currentLandingCount / 10));
                    SetNumWhiteSprite(m_LandingScore[1], (currentLandingCount % 10));
                    m_LandingScore[2].enabled = false;
                }
                else
                {
                    num3 = currentLandingCount / 100;
                    num2 = currentLandingCount % 100 / 10;
                    num1 = currentLandingCount % 10;

                    SetNumWhiteSprite(m_LandingScore[0], num3);
                    SetNumWhiteSprite(m_LandingScore[1], num2);
                    SetNumWhiteSprite(m_LandingScore[2], num1);

                    if (m_LandingScore[2].enabled == false)
                    {
                        m_LandingScore[2].enabled = true;
                    }
                }
            }

            // A new best is stored and saved at once, and its display reuses the digits computed
            // above.
            if (currentLandingCount > GlobalInstance.Instance.BestLandingScore)
            {
                GlobalInstance.Instance.BestLandingScore = currentLandingCount;
                SaveData.Instance.SavePlayData();

                if (currentLandingCount < 100)
                {
                    SetNumWhiteSprite(m_LandingBestScore[0], (currentLandingCount / 10));
                    SetNumWhiteSprite(m_LandingBestScore[1], (currentLandingCount % 10));
                }
                else
                {
                    SetNumWhiteSprite(m_LandingBestScore[0], num3);
                    SetNumWhiteSprite(m_LandingBestScore[1], num2);
                    SetNumWhiteSprite(m_LandingBestScore[2], num1);

                    if (m_LandingBestScore[2].enabled == false)
                    {
                        m_LandingBestScore[2].enabled = true;
                    }
                }
            }
        }
    }
}
