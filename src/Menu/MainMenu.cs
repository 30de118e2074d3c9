/*
 * Runs the main menu scene: a title phase that waits for input, a vertically scrolling list of
 * stage bars, a drone picker for each stage, and the hand-off to a game scene. Awake sizes the
 * lookup arrays and starts WaitLoading. InitScene uses the cameras and renderers that LinkObject
 * finds by name, so LinkObject must have filled them before InitScene runs; InitScene then clears
 * isInitScene, and from that point Update does work. Update either times the title until a key or
 * click opens the menu, or, each frame, restyles the stage bars by their world y and keeps the
 * drone picker menus and drone animations in step with the selected stage. ButtonPlay stores the
 * chosen drone and game mode in GlobalInstance and fades out before loading the stage scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Common;
using Global;
using UI;
using Manager;

namespace Menu
{
    /// <summary>
    /// Overrides the scene hooks InitScene, ChangeObjectName and LinkObject; most methods read the
    /// shared selectIndex (selected bar) and selectStageNum (that bar's stage number).
    /// </summary>
    public class MainMenu : SceneWithAsset
    {
        /// <summary>
        /// Clip indexes; MainMenuClip_Max equals the number of entries before it, 2.
        /// </summary>
        enum MainMenuClip
        {
            PressTouch = 0,
            Menu,
            MainMenuClip_Max
        }

        /// <summary>
        /// m_TouchTheScreen holds one "touch" prompt per language and is indexed by titleTextIndex;
        /// Awake hides entries 0 and 1 directly, so it needs at least two entries.
        /// </summary>
        [Header("Title")]
        [SerializeField]
        GameObject[] m_TouchTheScreen;

        /// <summary>
        /// Only the names are serialized; LinkObject finds the camera objects by these names and
        /// fills m_MainCamera and m_UICamera.
        /// </summary>
        [Header("Camera")]
        [SerializeField]
        string m_MainCameraName;
        [SerializeField]
        string m_UICameraName;
        Camera m_MainCamera;
        Camera m_UICamera;

        /// <summary>
        /// The m_StageItem, m_SelectGameButton, m_SelectGameBG, m_SelectGameFG and m_SelectGameText
        /// arrays are parallel and share one bar index. m_SelectDroneMenu is indexed by stage
        /// number instead. Start moves each m_MenuButtons entry down 210 units, and OpenMenuButton
        /// later slides it up.
        /// </summary>
        [Header("UI")]
        [SerializeField]
        RectTransform m_MenuButton;
        [SerializeField]
        RectTransform[] m_MenuButtons;
        [SerializeField]
        UI.LoopVerticalScrollRect m_SelectGameScrollRect;
        [SerializeField]
        StageItem[] m_StageItem;
        [SerializeField]
        RectTransform[] m_SelectGameButton;
        [SerializeField]
        Image[] m_SelectGameBG;
        [SerializeField]
        Image[] m_SelectGameFG;
        [SerializeField]
        Text[] m_SelectGameText;
        [SerializeField]
        SelectDroneMenu[] m_SelectDroneMenu;
        [SerializeField]
        FadeScreen m_FadeScreen;
        [SerializeField]
        GameObject m_PopupExit;

        /// <summary>
        /// The name arrays must cover the fixed indexes LinkObject assigns: eye names 0 to 1,
        /// animator names 0 to 2, and flight arm render and halo names 0 to 3. Arm halos are paired
        /// with arm renderers by index, so the halo array must be at least as long as the render
        /// array.
        /// </summary>
        [Header("Drone")]
        [SerializeField]
        int m_DroneEyeRenderCount;
        [SerializeField]
        string[] m_DroneEyeRenderName;
        [SerializeField]
        string m_DroneHeadLightName;
        [SerializeField]
        int m_DroneAnimatorCount;
        [SerializeField]
        string[] m_DroneAnimatorName;
        [SerializeField]
        string[] m_LorvovanFlightArmRenderName;
        [SerializeField]
        string[] m_LorvovanFlightArmHaloName;
        [SerializeField]
        string m_LightroneHeadHaloName;
        /// <summary>
        /// Filled at link time from the names above; ResetAllDroneEyeLed touches every entry, so
        /// each one must have been found.
        /// </summary>
        Renderer[] m_DroneEyeRender;
        Renderer m_DroneHeadLight;
        AnimatorInfo[] m_DroneAni;
        Renderer[] m_LorvovanFlightArmRender;
        GameObject[] m_LorvovanFlightArmHalo;
        GameObject mLightroneHeadHalo;

        /// <summary>
        /// Start assigns both clips. The BGM starts 1.5 s into the title camera move, ButtonPlay
        /// stops it, and the effect sound plays when the title press is accepted.
        /// </summary>
        [Header("Audio")]
        [SerializeField]
        AudioSource m_BGM;
        [SerializeField]
        AudioSource m_EffectAudio;
        [SerializeField]
        AudioClip m_BGMClip;
        [SerializeField]
        AudioClip m_EffectClip;

        /// <summary>
        /// m_SceneName is indexed by selectStageNum when MoveToPlayGame loads the game scene, so it
        /// needs one entry per stage number.
        /// </summary>
        [Header("Etc")]
        [SerializeField]
        string[] m_SceneName;

        /// <summary>
        /// Upper bound (exclusive) on bar indexes that SelectGameBar and ButtonGameSelect accept; a
        /// bar at index 6 or above is never selected.
        /// </summary>
        const int selectMax = 6;
        /// <summary>
        /// Title input is ignored until this many seconds have passed; the prompt appears at two
        /// thirds of it, 2 s.
        /// </summary>
        const float waitTitleSceneTime = 3f;

        /// <summary>
        /// RectTransform of each m_StageItem at the same index; the bars' world y decides selection
        /// and styling.
        /// </summary>
        RectTransform[] selectGameBarRect;
        /// <summary>
        /// Index of the selected bar; starts at 0, so bar 0 counts as selected before any
        /// SelectGameBar call.
        /// </summary>
        int selectIndex;
        /// <summary>
        /// Stage number of the selected bar. Several bars can share a stage number, and
        /// SelectGameBar copies the drone choice to all of them.
        /// </summary>
        int selectStageNum;
        /// <summary>
        /// Language index from GlobalInstance that chooses which title prompt to show.
        /// </summary>
        int titleTextIndex;
        float selectBarWaitTime;
        /// <summary>
        /// Seconds spent on the title waiting for input; reset to 0 once the menu opens.
        /// </summary>
        float currentTitleSceneTime;
        /// <summary>
        /// True from Awake until EnableSelectGameBar finishes; while it is set, Update runs only
        /// the title branch and SelectGameBar leaves the LEDs alone.
        /// </summary>
        bool isTitle;
        /// <summary>
        /// Set when the title press is accepted, or in Awake when this is not the first run, which
        /// stops the title timer from advancing.
        /// </summary>
        bool isReadyMainMenu;
        bool isCameraZoom;
        /// <summary>
        /// Set by ButtonPlay; it stops the per-frame menu processing and makes further ButtonPlay
        /// calls return early.
        /// </summary>
        bool isMoveGameScene;

        void Awake()
        {
            // Caps the frame rate at 40; the menu animations scale by Time.deltaTime, so their
            // speed does not depend on it.
            Application.targetFrameRate = 40;

            // On later visits the title prompts are hidden and the title wait is skipped;
            // InitScene then opens the menu straight away.
            if (!GlobalInstance.Instance.FirstRun)
            {
                isReadyMainMenu = true;
                m_TouchTheScreen[0].SetActive(false);
                m_TouchTheScreen[1].SetActive(false);
            }

            // Needs an object named "Test Scene" carrying TestScene. When m_Test is set, "(Clone)"
            // is stripped from the lookup names so they match objects without that suffix.
            TestScene TS = GameObject.Find("Test Scene").GetComponent<TestScene>();
            if (TS.m_Test)
            {
                ChangeObjectName();
            }

            QualitySettings.shadowDistance = 3f;
            // Arrays are only allocated here, empty; LinkObject fills them by name.
            m_DroneEyeRender = new Renderer[m_DroneEyeRenderCount];
            m_DroneAni = new AnimatorInfo[m_DroneAnimatorCount];
            m_LorvovanFlightArmRender = new Renderer[m_LorvovanFlightArmRenderName.Length];
            m_LorvovanFlightArmHalo = new GameObject[m_LorvovanFlightArmHaloName.Length];

            // Caches each stage item's RectTransform so the per-frame bar checks skip the
            // GetComponent call.
            selectGameBarRect = new RectTransform[m_StageItem.Length];
            for (int i = 0; i < selectGameBarRect.Length; i++)
            {
                selectGameBarRect[i] = m_StageItem[i].GetComponent<RectTransform>();
            }

            // Loading starts before isTitle and titleTextIndex are set; WaitLoading is started
            // with false.
            StartCoroutine(WaitLoading(false));
            isTitle = true;
            titleTextIndex = GlobalInstance.Instance.GetLanguageIndex();
        }

        // Use this for initialization
        void Start()
        {
            m_BGM.clip = m_BGMClip;
            m_EffectAudio.clip = m_EffectClip;

            // Moves the buttons below their resting place so OpenMenuButton can slide them back
            // up.
            InitMenuButton();

            // Starts with the fade screen off; ProcessMoveTitleCamera fades it in.
            m_FadeScreen.ScreenOff();
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing runs until InitScene has cleared this flag.
            if (isInitScene)
            {
                return;
            }

            // Escape opens the exit popup only while it is hidden; ButtonExit quits and
            // ButtonExitNo hides it again.
            if (Input.GetKeyDown(KeyCode.Escape) && !m_PopupExit.activeSelf)
            {
                m_PopupExit.SetActive(true);
            }

            if (isTitle)
            {
                if (!isReadyMainMenu)
                {
                    currentTitleSceneTime += Time.deltaTime;
                    // Input counts only after more than 3 s. Example: a click at 2.5 s is ignored,
                    // but a key held at 3.1 s opens the menu.
                    if (currentTitleSceneTime > waitTitleSceneTime)
                    {
                        if (Input.anyKey || Input.GetMouseButton(0) || Input.GetMouseButton(1))
                        {
                            isReadyMainMenu = true;
                            currentTitleSceneTime = 0f;
                            m_TouchTheScreen[titleTextIndex].SetActive(false);

                            StartCoroutine(OpenMenuButton());
                            StartCoroutine(EnableSelectGameBar());
                            m_EffectAudio.Play();
                            // Returning here skips the prompt check below, so the prompt just
                            // hidden is not shown again this frame.
                            return;
                        }
                    }
                    // From 2 s on the prompt is shown, so between 2 s and 3 s it is visible but
                    // input is still ignored.
                    if (currentTitleSceneTime > waitTitleSceneTime * (2f / 3f))
                    {
                        if (!m_TouchTheScreen[titleTextIndex].activeSelf)
                        {
                            m_TouchTheScreen[titleTextIndex].SetActive(true);
                        }
                    }
                }
            }
            else
            {
                // After the title and before a scene move, the bars, drone menus and drone
                // animations update every frame, in that order.
                if (!isMoveGameScene)
                {
                    ProcessSelectGameBar();
                    ProcessSelectDroneMenu();
                    ProcessDroneAni();
                }
            }
        }

        /// <summary>
        /// Adds the 210 unit drop to each button's current local y; a second call would lower them
        /// another 210.
        /// </summary>
        void InitMenuButton()
        {
            Vector3 localPosition = new Vector3(0f, 0f, 0f);
            for (int i = 0; i < m_MenuButtons.Length; i++)
            {
                localPosition = m_MenuButtons[i].localPosition;
                localPosition.y -= 210f;
                m_MenuButtons[i].localPosition = localPosition;
            }
        }

        protected override void InitScene()
        {
            // Turns on the main camera and its Bloom effect and gives the canvas the UI camera;
            // both cameras come from LinkObject.
            m_MainCamera.enabled = true;
            m_MainCamera.GetComponent<Bloom>().enabled = true;
            GetComponent<Canvas>().worldCamera = m_UICamera;

            // All drone LEDs start off; EnableSelectGameBar lights the selected drone when the
            // intro scroll ends.
            ResetAllDroneEyeLed();
            // The camera animator is switched off after 5 s here, and also 3.5 s into
            // ProcessMoveTitleCamera.
            Invoke("DisableTitleCameraMove", 5f);
            StartCoroutine(ProcessMoveTitleCamera());

            // On a return visit the menu opens at once. On the first run the flag is cleared here,
            // so the next load of this scene takes the return-visit path.
            if (!GlobalInstance.Instance.FirstRun)
            {
                currentTitleSceneTime = 0f;
                StartCoroutine(OpenMenuButton());
                StartCoroutine(EnableSelectGameBar());
            }
            else
            {
                GlobalInstance.Instance.FirstRun = false;
            }

            isInitScene = false;
        }

        void DisableTitleCameraMove()
        {
            m_MainCamera.GetComponent<Animator>().enabled = false;
        }

        /// <summary>
        /// Lights only the drone of the given type; callers reset all LEDs first. Lorvovan gets a
        /// red eye, pure red emissive arms and their halos. LorvovanDrive gets a blue eye and an
        /// emissive head light. Lightrone only shows its head halo. Any other type changes nothing.
        /// The second argument is not read.
        /// </summary>
        void EnableDroneEyeLed(DroneType droneType, int place)
        {
            Material m = null;
            // 1/256 scales byte-like colour values to 0..1; Lorvovan eyes use (255,110,110)-ish red
            // and LorvovanDrive (0,128,255)-ish blue.
            float color = 1f / 256f;

            if (droneType == DroneType.Lorvovan)
            {
                // The drone type value is used as an index into the eye renderer array, which
                // holds only two entries, so only Lorvovan and LorvovanDrive have eye renderers
                // here.
                m = m_DroneEyeRender[(int)droneType].material;
                m.color = new Color(1f, color * 110f, color * 110f);
                // Arm renderers and halos share an index, so each lit arm shows its own halo.
                for (int i = 0; i < m_LorvovanFlightArmRender.Length; i++)
                {
                    Material m2 = m_LorvovanFlightArmRender[i].material;
                    m2.color = new Color(1f, 0f, 0f);
                    m2.EnableKeyword("_EMISSION");
                    m_LorvovanFlightArmHalo[i].SetActive(true);
                }
                m.EnableKeyword("_EMISSION");
            }
            else if (droneType == DroneType.LorvovanDrive)
            {
                m = m_DroneEyeRender[(int)droneType].material;
                m.color = new Color(0f, color * 128f, 1f);
                m.EnableKeyword("_EMISSION");
                Material m2 = m_DroneHeadLight.material;
                m2.EnableKeyword("_EMISSION");
            }
            else if (droneType == DroneType.Lightrone)
            {
                mLightroneHeadHalo.SetActive(true);
            }
        }

        /// <summary>
        /// Intro scroll. Each frame it styles the bars like ProcessSelectGameBar and pushes the
        /// scroll start position up by 1000 units per second. count goes up only when
        /// selectStageNum changes back to 0, and the loop ends on the second such return. Example:
        /// stages 0,1,2,0,1,2,0 end on the final 0. It then lights the selected drone and clears
        /// isTitle, which hands control to Update's menu branch.
        /// </summary>
        IEnumerator EnableSelectGameBar()
        {
            bool isEnd = false;
            int count = 0;
            int prevStage = selectStageNum;
            Vector2 pos = new Vector2(0f, 0f);
            m_SelectGameScrollRect.gameObject.SetActive(true);
            // BeginStartPosition and EndStartPosition bracket the SetStartPosition calls made
            // during the scroll.
            m_SelectGameScrollRect.BeginStartPosition();
            while (!isEnd)
            {
                for (int i = 0; i < selectGameBarRect.Length; i++) 
                {
                    // A bar is selected while its world y is in [998.652, 1014.828]; this test is
                    // separate from the styling test below.
                    if (selectGameBarRect[i].position.y <= 1010f + 4.828f
                        && selectGameBarRect[i].position.y >= 1010f - 11.348f)
                    {
                        SelectGameBar(i);
                    }
                    else
                    {
                        DeSelectBar(i);
                    }

                    // Styling bands by world y: below 984.48 or above 1029 hidden; (1023, 1029]
                    // flipping up; [984.48, 990.48) flipping down; [990.48, 1023] idle.
                    if (selectGameBarRect[i].position.y < 990f - 5.52f 
                        || selectGameBarRect[i].position.y > 990f + 39f)
                    {
                        HideSelectBar(i);
                    }
                    else if (selectGameBarRect[i].position.y > 990f + 33f)
                    {
                        SelectBarScrollUp(i);
                    }
                    else if (selectGameBarRect[i].position.y < 990.48f)
                    {
                        SelectBarScrollDown(i);
                    }
                    else 
                    {
                        IdleSelectBar(i);
                    }
                }
                
                // Yields before moving, so the first frame styles bars at the start position.
                yield return null;

                pos.y += Time.deltaTime * 1000f;
                m_SelectGameScrollRect.SetStartPosition(pos);

                if (selectStageNum == 0 && prevStage != selectStageNum)
                {
                    count++;
                }
                prevStage = selectStageNum;

                if (count > 1)
                {
                    isEnd = true;
                }
            }
            m_SelectGameScrollRect.EndStartPosition();
            EnableDroneEyeLed(m_StageItem[selectIndex].GetSelectDrone(), 3);
            isTitle = false;
        }

        /// <summary>
        /// Puts the button back at local (200, 0, 0) with no rotation and makes the background,
        /// foreground and text fully opaque.
        /// </summary>
        void IdleSelectBar(int index)
        {
            m_SelectGameButton[index].localEulerAngles = new Vector3(0f, 0f, 0f);
            m_SelectGameButton[index].localPosition = new Vector3(200f, 0f, 0f);
            Color color = m_SelectGameBG[index].color;
            color.a = 1f;
            m_SelectGameBG[index].color = color;
            color = m_SelectGameFG[index].color;
            color.a = 1f;
            m_SelectGameFG[index].color = color;
            color = m_SelectGameText[index].color;
            color.a = 1f;
            m_SelectGameText[index].color = color;
        }

        /// <summary>
        /// Flip-out for a bar below the idle band. rotOffset is its depth below 990.48; callers
        /// only pass (0, 6], so deeper bars return early.
        /// </summary>
        void SelectBarScrollDown(int index)
        {
            float rotOffset = 990.48f - selectGameBarRect[index].position.y;
            if (rotOffset > 6f)
            {
                return;
            }

            // Example rotOffset 2: rotation -60, drop 80, depth 100, alpha 0.5. The drop peaks at
            // 120 when rotOffset is 3 and falls back to 0 at 6; alpha reaches 0 at 4.
            float localRot = rotOffset * -30f;
            float localPos = rotOffset <= 3f ? rotOffset * 40f : 120f - ((rotOffset * 40f) - 120f);
            float localPos2 = rotOffset * 50f;
            float alpha = 1f - (rotOffset * 0.25f);

            if (rotOffset > 6f)
            {
                localRot = -180f;
                localPos = 0f;
                localPos2 = 300f;
            }

            if (alpha < 0f)
            {
                alpha = 0f;
            }

            Vector3 localEulerAngles = new Vector3(localRot, 0f, 0f);
            // The vertical offset is negated so the bar drops downward, mirroring
            // SelectBarScrollUp.
            Vector3 newLocalPos = new Vector3(200f, -localPos, localPos2);

            m_SelectGameButton[index].localEulerAngles = localEulerAngles;
            m_SelectGameButton[index].localPosition = newLocalPos;
            Color color = m_SelectGameBG[index].color;
            color.a = alpha;
            m_SelectGameBG[index].color = color;
            color = m_SelectGameFG[index].color;
            color.a = alpha;
            m_SelectGameFG[index].color = color;
            color = m_SelectGameText[index].color;
            color.a = alpha;
            m_SelectGameText[index].color = color;
        }

        /// <summary>
        /// Flip-out for a bar above the idle band. rotOffset is its height above 1023, (0, 6] for
        /// the callers.
        /// </summary>
        void SelectBarScrollUp(int index)
        {
            float rotOffset = selectGameBarRect[index].position.y - 990f - 33f;
            if (rotOffset > 6f)
            {
                return;
            }

            // Example y 1025: rotOffset 2 gives rotation 60, lift 80, depth 100, alpha 0.5. At
            // rotOffset 6 the formulas already give 180, 0 and 300, so the snap below keeps those
            // same values.
            float localRot = rotOffset * +30f;
            float localPos = rotOffset <= 3f ? rotOffset * 40f : 120f - ((rotOffset * 40f) - 120f);
            float localPos2 = rotOffset * 50f;
            float alpha = 1f - (rotOffset * 0.25f);

            if (rotOffset >= 6f)
            {
                localRot = 180f;
                localPos = 0f;
                localPos2 = 300f;
            }

            if (alpha < 0f)
            {
                alpha = 0f;
            }

            Vector3 localEulerAngles = new Vector3(localRot, 0f, 0f);
            Vector3 newLocalPos = new Vector3(200f, localPos, localPos2);

            m_SelectGameButton[index].localEulerAngles = localEulerAngles;
            m_SelectGameButton[index].localPosition = newLocalPos;
            Color color = m_SelectGameBG[index].color;
            color.a = alpha;
            m_SelectGameBG[index].color = color;
            color = m_SelectGameFG[index].color;
            color.a = alpha;
            m_SelectGameFG[index].color = color;
            color = m_SelectGameText[index].color;
            color.a = alpha;
            m_SelectGameText[index].color = color;
        }

        /// <summary>
        /// Changes only alpha, leaving rotation, position and scale as they were.
        /// </summary>
        void HideSelectBar(int index)
        {
            Color color = m_SelectGameBG[index].color;
            color.a = 0f;
            m_SelectGameBG[index].color = color;
            color = m_SelectGameFG[index].color;
            color.a = 0f;
            m_SelectGameFG[index].color = color;
            color = m_SelectGameText[index].color;
            color.a = 0f;
            m_SelectGameText[index].color = color;
        }

        /// <summary>
        /// Ignores indexes outside [0, 6) and the bar already selected, so repeated per-frame calls
        /// for a bar that stays in the selection band do nothing.
        /// </summary>
        void SelectGameBar(int index)
        {
            if (index < 0 || index >= selectMax || index == selectIndex)
            {
                return;
            }

            int index2 = m_StageItem[index].GetStageNum();
            DroneType droneType = m_StageItem[index].GetSelectDrone();
            // LEDs change only after the title and only when the stage number changes; moving to
            // another bar of the same stage keeps them as they are.
            if (!isTitle && index2 != selectStageNum)
            {
                ResetAllDroneEyeLed();
                EnableDroneEyeLed(droneType, 4);
            }

            // The new bar grows and the previously selected bar shrinks, both as coroutines over
            // about 0.3 s.
            StartCoroutine(SelectBarScaleUp(index));
            StartCoroutine(SelectBarScaleDown(selectIndex));

            selectIndex = index;
            selectStageNum = index2;

            // Gives every bar with this stage number the drone of the newly selected bar, so
            // duplicate bars of one stage agree.
            for (int i = 0; i < m_StageItem.Length; i++)
            {
                if (m_StageItem[i].GetStageNum() == index2)
                {
                    m_StageItem[i].SetSelectDrone(droneType);
                }
            }
        }

        /// <summary>
        /// Runs every frame for each bar outside the selection band: scale 0.7, foreground grey at
        /// 160/255, text hidden.
        /// </summary>
        void DeSelectBar(int index)
        {
            m_SelectGameButton[index].localScale = new Vector3(0.7f, 0.7f, 0f);
            float percent = 0.0039215f;
            float offColorValue = percent * 160f;

            m_SelectGameFG[index].color = new Color(offColorValue, offColorValue, offColorValue, 255f);
            m_SelectGameText[index].enabled = false;
        }

        /// <summary>
        /// Starts from scale 0.7 no matter the current scale and adds Time.deltaTime each frame, so
        /// it reaches 1 after about 0.3 s. The background becomes 126/255, 223/255, 1 and the
        /// foreground 230/255 grey.
        /// </summary>
        IEnumerator SelectBarScaleUp(int index)
        {
            bool isEnd = false;
            Vector3 _scale = m_SelectGameButton[index].localScale;
            float deltaScale = 0.7f;
            float colorPercent = 0.0039215f;
            float onColorValue = colorPercent * 230f;
            Color color = m_SelectGameBG[index].color;
            color.r = colorPercent * 126f;
            color.g = colorPercent * 223f;
            color.b = 1f;
            m_SelectGameBG[index].color = color;
            m_SelectGameFG[index].color = new Color(onColorValue, onColorValue, onColorValue, 255f);
            m_SelectGameText[index].enabled = true;

            while (!isEnd)
            {
                deltaScale += Time.deltaTime;
                if (deltaScale >= 1f)
                {
                    isEnd = true;
                    deltaScale = 1f;
                }
                _scale.x = deltaScale;
                _scale.y = deltaScale;
                m_SelectGameButton[index].localScale = _scale;

                yield return null;
            }
        }

        /// <summary>
        /// Mirrors SelectBarScaleUp: the background goes white, and the scale drops from 1 to 0.7
        /// at 1 per second.
        /// </summary>
        IEnumerator SelectBarScaleDown(int index)
        {
            bool isEnd = false;
            Vector3 _scale = m_SelectGameButton[index].localScale;
            float deltaScale = 1f;
            Color color = m_SelectGameBG[index].color;
            color.r = 1f;
            color.g = 1f;
            color.b = 1f;
            m_SelectGameBG[index].color = color;

            while (!isEnd)
            {
                deltaScale -= Time.deltaTime;
                if (deltaScale <= 0.7f)
                {
                    isEnd = true;
                    deltaScale = 0.7f;
                }
                _scale.x = deltaScale;
                _scale.y = deltaScale;
                m_SelectGameButton[index].localScale = _scale;

                yield return null;
            }
        }

        /// <summary>
        /// Scrolls at 700 units per second, positive for 0 and negative for 1, until selectIndex
        /// differs from its value at start. The loop ends on the frame after the change is seen.
        /// </summary>
        IEnumerator ScrollingSelectGameBar(int upDown)      // 0 up 1 down
        {
            bool isEnd = false;
            int lastIndex = selectIndex;
            Vector2 pos = new Vector2(0f, 0f);

            m_SelectGameScrollRect.BeginStartPosition();
            while (!isEnd)
            {
                yield return null;
                if (lastIndex != selectIndex)
                {
                    isEnd = true;
                }
                else
                {
                    float prevPos = pos.y;
                    float deltaPos = upDown == 0 ? (Time.deltaTime * 700f) : (Time.deltaTime * -700f);
                    pos.y = prevPos + deltaPos;
                    m_SelectGameScrollRect.SetStartPosition(pos);
                }
            }
            m_SelectGameScrollRect.EndStartPosition();
        }

        /// <summary>
        /// Fits every camera to a 16:9 area by comparing width/16 with height/9. Example 1920x1200:
        /// 120 against 133.33, so gap = 6.67/133.33 = 0.05, and each camera keeps 90% of its
        /// height, offset up by 5%. It scales each camera's current rect, so repeated calls shrink
        /// it again.
        /// </summary>
        void UpdateResolution()
        {
            Camera[] cameras = Camera.allCameras;

            float screenAspectRatio = (float)Screen.width / 16f;
            float targetAspectRatio = (float)Screen.height / 9f;

            if (screenAspectRatio > targetAspectRatio)
            {
                float gap = (screenAspectRatio - targetAspectRatio) * 0.5f;
                gap /= screenAspectRatio;
                foreach (Camera c in cameras)
                {
                    c.rect = new Rect((Screen.width * gap / Screen.width) + c.rect.x * (1f - (2f * gap)), c.rect.y, c.rect.width * (1f - (2f * gap)), c.rect.height);
                }
            }
            else if (screenAspectRatio < targetAspectRatio)
            {
                float gap = (targetAspectRatio - screenAspectRatio) * 0.5f;
                gap /= targetAspectRatio;
                foreach (Camera c in cameras)
                {
                    c.rect = new Rect(c.rect.x, (Screen.height * gap / Screen.height) + c.rect.y * (1f - (2f * gap)), c.rect.width, c.rect.height * (1f - (2f * gap)));
                }
            }
        }

        /// <summary>
        /// Fades in and triggers the camera's Move animation, starts the BGM after 1.5 s, and
        /// switches the camera animator off after 3.5 s.
        /// </summary>
        IEnumerator ProcessMoveTitleCamera()
        {
            m_FadeScreen.FadeIn(0.5f, 1.5f);
            m_MainCamera.GetComponent<Animator>().SetTrigger("Move");

            yield return new WaitForSeconds(1.5f);

            m_BGM.Play();

            yield return new WaitForSeconds(2f);
            m_MainCamera.GetComponent<Animator>().enabled = false;
        }

        /// <summary>
        /// Slides the buttons up to local y -440 at 500 units per second, one after another. pos
        /// holds each button's y between frames.
        /// </summary>
        IEnumerator OpenMenuButton()
        {
            bool isEnd = false;
            int count = 1;
            int menuLen = m_MenuButtons.Length;
            int i = 0;
            bool[] isMove = new bool[menuLen];
            Vector3 deltaPos = m_MenuButton.transform.localPosition;
            Vector3[] pos = new Vector3[menuLen];

            for (i = 0; i < pos.Length; i++)
            {
                isMove[i] = false;
                pos[i] = m_MenuButtons[i].localPosition;
            }
            
            // Only the first button moves at first; count is how many buttons are moving.
            isMove[0] = true;

            while (!isEnd)
            {
                yield return null;

                for (i = 0; i < count; i++)
                {
                    if (pos[i].y < -440f)
                    {
                        pos[i].y += (Time.deltaTime * 500f);

                        if (pos[i].y >= -440f)
                        {
                            pos[i].y = -440f;
                        }
                        else  
                        {
                            // Only the last started button can release the next, once it is within
                            // 100 units of -440 (y >= -540); isMove stops a button from being
                            // counted twice. Example: a button starting at -650 releases the next
                            // after about 0.22 s and settles at about 0.42 s.
                            if (i == (count - 1) && count < menuLen)
                            {
                                if (pos[i].y >= -440f - 100f)
                                {
                                    if (!isMove[i + 1])
                                    {
                                        isMove[i + 1] = true;
                                        count++;
                                    }
                                }
                            }
                        }

                        m_MenuButtons[i].localPosition = pos[i];
                    }
                }
            }
        }

        /// <summary>
        /// Turns every drone LED to its off look: eyes grey at 152/256 without emission, head light
        /// emission off, arms 0.5 grey with halos hidden, and the Lightrone halo hidden.
        /// </summary>
        void ResetAllDroneEyeLed()
        {
            Material m = null;
            float color = 1f / 256f;
            for (int i = 0; i < m_DroneEyeRender.Length; i++)
            {
                m = m_DroneEyeRender[i].material;
                m.color = new Color(color * 152f, color * 152f, color * 152f);
                m.DisableKeyword("_EMISSION");
            }
            Material m2 = m_DroneHeadLight.material;
            m2.DisableKeyword("_EMISSION");

            for (int i = 0; i < m_LorvovanFlightArmRender.Length; i++)
            {
                Material m3 = m_LorvovanFlightArmRender[i].material;
                m3.color = new Color(0.5f, 0.5f, 0.5f);
                m3.DisableKeyword("_EMISSION");
                m_LorvovanFlightArmHalo[i].SetActive(false);
            }

            mLightroneHeadHalo.SetActive(false);
        }

        /// <summary>
        /// Drone menus are indexed by stage number, and only available menus are handled.
        /// </summary>
        void ProcessSelectDroneMenu()
        {
            for (int i = 0; i < m_SelectDroneMenu.Length; i++)
            {
                if (m_SelectDroneMenu[i].m_IsAvailable)
                {
                    // The selected stage's menu is enabled first; on later frames, a Hide state
                    // restarts it at Ready.
                    if (i == selectStageNum)
                    {
                        if (m_SelectDroneMenu[i].IsEnabled == false)
                        {
                            m_SelectDroneMenu[i].IsEnabled = true;
                        }
                        else
                        {
                            AnimatorStateInfo ai = m_SelectDroneMenu[i].m_MenuAni.GetCurrentAnimatorStateInfo(0);
                            if (ai.IsName("SelectDroneMenu_Hide"))
                            {
                                m_SelectDroneMenu[i].m_MenuAni.Play("SelectDroneMenu_Ready");
                            }
                        }
                    }
                    else
                    {
                        // Other enabled menus play Close from Open and are disabled only after the
                        // animator reaches Hide, so the close animation finishes first.
                        if (m_SelectDroneMenu[i].IsEnabled) 
                        {
                            AnimatorStateInfo ai = m_SelectDroneMenu[i].m_MenuAni.GetCurrentAnimatorStateInfo(0);
                            if (ai.IsName("SelectDroneMenu_Open"))
                            {
                                m_SelectDroneMenu[i].m_MenuAni.Play("SelectDroneMenu_Close");
                            }
                            else if (ai.IsName("SelectDroneMenu_Hide"))
                            {
                                m_SelectDroneMenu[i].IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same band rules as the loop in EnableSelectGameBar, run once per frame after the title.
        /// </summary>
        void ProcessSelectGameBar()
        {
            for (int i = 0; i < selectGameBarRect.Length; i++)
            {
                if (selectGameBarRect[i].position.y <= 1010f + 4.828f
                    && selectGameBarRect[i].position.y >= 1010f - 11.348f)
                {
                    SelectGameBar(i);
                }
                else
                {
                    DeSelectBar(i);
                }

                if (selectGameBarRect[i].position.y < 990f - 5.52f
                    || selectGameBarRect[i].position.y > 990f + 39f)
                {
                    HideSelectBar(i);
                }
                else if (selectGameBarRect[i].position.y > 990f + 33f)
                {
                    SelectBarScrollUp(i);
                }
                else if (selectGameBarRect[i].position.y < 990.48f)
                {
                    SelectBarScrollDown(i);
                }
                else
                {
                    IdleSelectBar(i);
                }
            }
        }

        /// <summary>
        /// Reads the drone stored on m_StageItem[selectStageNum].
        /// </summary>
        void ProcessDroneAni()
        {
            DroneType dt = m_StageItem[selectStageNum].GetSelectDrone();
            for (int i = 0; i < m_DroneAni.Length; i++)
            {
                // The drone animator array is indexed by the DroneType value, so indexes 0, 1, 2
                // must match Lorvovan, LorvovanDrive and Lightrone.
                if (i == (int)dt)
                {
                    // The selected drone goes from its Ready state through the Camera trigger. Any
                    // state other than Ready or MoveCamera jumps straight to MoveCamera with a
                    // zero-length cross-fade.
                    if (dt == DroneType.Lorvovan)
                    {
                        if (m_DroneAni[i].IsStateName("Lorvovan_Ready"))
                        {
                            m_DroneAni[i].SetTrigger("Camera");
                        }
                        else if (!m_DroneAni[i].IsStateName("Lorvovan_MoveCamera"))
                        {
                            m_DroneAni[i].CrossFade("Lorvovan_MoveCamera", 0f);
                        }
                    }
                    else if (dt == DroneType.LorvovanDrive)
                    {
                        if (m_DroneAni[i].IsStateName("LorvovanDrive_Ready"))
                        {
                            m_DroneAni[i].SetTrigger("Camera");
                        }
                        else if (!m_DroneAni[i].IsStateName("LorvovanDrive_MoveCamera"))
                        {
                            m_DroneAni[i].CrossFade("LorvovanDrive_MoveCamera", 0f);
                        }
                    }
                    else if (dt == DroneType.Lightrone)
                    {
                        if (m_DroneAni[i].IsStateName("Lightrone_Ready"))
                        {
                            m_DroneAni[i].SetTrigger("Camera");
                        }
                        else if (!m_DroneAni[i].IsStateName("Lightrone_MoveCamera"))
                        {
                            m_DroneAni[i].CrossFade("Lightrone_MoveCamera", 0f);
                        }
                    }
                }
                else
                {
                    // Drones that are not selected play MoveBack only when they are in MoveCamera,
                    // so drones already back stay as they are.
                    if (i == 0)
                    {
                        if (m_DroneAni[i].IsStateName("Lorvovan_MoveCamera"))
                        {
                            m_DroneAni[i].Play("Lorvovan_MoveBack");
                        }
                    }
                    else if (i == 1)
                    {
                        if (m_DroneAni[i].IsStateName("LorvovanDrive_MoveCamera"))
                        {
                            m_DroneAni[i].Play("LorvovanDrive_MoveBack");
                        }
                    }
                    else if (i == 2)
                    {
                        if (m_DroneAni[i].IsStateName("Lightrone_MoveCamera"))
                        {
                            m_DroneAni[i].Play("Lightrone_MoveBack");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pending Camera and Back triggers on one drone animator.
        /// </summary>
        void ResetDroneAniTrigger(int index)
        {
            m_DroneAni[index].ResetTrigger("Camera");
            m_DroneAni[index].ResetTrigger("Back");
        }

        /// <summary>
        /// Ignores indexes outside [0, 6) and the current bar. The scroll stops once any other bar
        /// becomes selected, which is usually the neighbour nearest the selection band.
        /// </summary>
        public void ButtonGameSelect(int index)
        {
            if (index < 0 || index >= selectMax || index == selectIndex)
            {
                return;
            }

            // A target earlier in sibling order scrolls with 1, a later one with 0.
            int UpDown = (selectGameBarRect[index].GetSiblingIndex() < selectGameBarRect[selectIndex].GetSiblingIndex() ? 1 : 0);

            StartCoroutine(ScrollingSelectGameBar(UpDown)); 
        }

        /// <summary>
        /// Indexed by stage number, like ProcessSelectDroneMenu.
        /// </summary>
        public void ButtonCloseSelectDrone(int stageNum)
        {
            m_SelectDroneMenu[stageNum].m_MenuAni.SetTrigger("CloseButton");
        }

        /// <summary>
        /// Returns early if the current bar already uses Lorvovan. Otherwise it clears the menu
        /// buttons, stores the drone on every bar of the stage, enables the button whose index is
        /// the DroneType value, and relights the LEDs.
        /// </summary>
        public void ButtonLorvovan()                 
        {
            if (m_StageItem[selectIndex].GetSelectDrone() == DroneType.Lorvovan)
            {
                return;
            }

            // Buttons are cleared only for an available menu, but the Enable call below runs
            // either way and expects that slot to be filled.
            if (m_SelectDroneMenu[selectStageNum].m_IsAvailable) 
            {
                for (int i = 0; i < m_SelectDroneMenu[selectStageNum].m_Button.Length; i++)
                {
                    if (m_SelectDroneMenu[selectStageNum].m_Button[i] != null)
                    {
                        m_SelectDroneMenu[selectStageNum].m_Button[i].Disable();
                    }
                }
            }

            for (int i = 0; i < m_StageItem.Length; i++)
            {
                if (m_StageItem[i].GetStageNum() == selectStageNum)
                {
                    m_StageItem[i].SetSelectDrone(DroneType.Lorvovan);
                }
            }

            int droneNum = (int)DroneType.Lorvovan;
            m_SelectDroneMenu[selectStageNum].m_Button[droneNum].Enable();
            ResetAllDroneEyeLed();
            EnableDroneEyeLed(DroneType.Lorvovan, 1);
        }

        /// <summary>
        /// Same steps as ButtonLorvovan for LorvovanDrive, with the button index taken from its
        /// DroneType value.
        /// </summary>
        public void ButtonLorvovanDrive()          
        {
            if (m_StageItem[selectIndex].GetSelectDrone() == DroneType.LorvovanDrive)
            {
                return;
            }

            if (m_SelectDroneMenu[selectStageNum].m_IsAvailable)
            {
                for (int i = 0; i < m_SelectDroneMenu[selectStageNum].m_Button.Length; i++)
                {
                    if (m_SelectDroneMenu[selectStageNum].m_Button[i] != null)
                    {
                        m_SelectDroneMenu[selectStageNum].m_Button[i].Disable();
                    }
                }
            }

            for (int i = 0; i < m_StageItem.Length; i++)
            {
                if (m_StageItem[i].GetStageNum() == selectStageNum)
                {
                    m_StageItem[i].SetSelectDrone(DroneType.LorvovanDrive);
                }
            }

            int droneNum = (int)DroneType.LorvovanDrive;
            m_SelectDroneMenu[selectStageNum].m_Button[droneNum].Enable();
            ResetAllDroneEyeLed();
            EnableDroneEyeLed(DroneType.LorvovanDrive, 2);
        }

        /// <summary>
        /// Same steps as ButtonLorvovan for Lightrone; EnableDroneEyeLed shows only the Lightrone
        /// head halo.
        /// </summary>
        public void ButtonLightrone()             
        {
            if (m_StageItem[selectIndex].GetSelectDrone() == DroneType.Lightrone)
            {
                return;
            }

            // deactivate
            if (m_SelectDroneMenu[selectStageNum].m_IsAvailable)
            {
                for (int i = 0; i < m_SelectDroneMenu[selectStageNum].m_Button.Length; i++)
                {
                    if (m_SelectDroneMenu[selectStageNum].m_Button[i] != null)
                    {
                        m_SelectDroneMenu[selectStageNum].m_Button[i].Disable();
                    }
                }
            }

            // store data
            for (int i = 0; i < m_StageItem.Length; i++)
            {
                if (m_StageItem[i].GetStageNum() == selectStageNum)
                {
                    m_StageItem[i].SetSelectDrone(DroneType.Lightrone);
                }
            }

            int droneNum = (int)DroneType.Lightrone;
            m_SelectDroneMenu[selectStageNum].m_Button[droneNum].Enable();
            ResetAllDroneEyeLed();
            EnableDroneEyeLed(DroneType.Lightrone, 5);
        }

        /// <summary>
        /// Runs once; isMoveGameScene also stops the menu's per-frame processing from here on.
        /// </summary>
        public void ButtonPlay()
        {
            if (isMoveGameScene)
            {
                return;
            }
            m_BGM.Stop();

            isMoveGameScene = true;
            DroneType selectDroneType = m_StageItem[selectStageNum].GetSelectDrone();
            // Triggers Play on the animator whose index equals the drone type value; if that value
            // is at or past the array length, no trigger is set.
            for (int i = 0; i < m_DroneAni.Length; i++)
            {
                if (i == (int)selectDroneType)
                {
                    m_DroneAni[i].SetTrigger("Play");
                    break;
                }
            }

            // GlobalInstance carries the drone, game mode and RetryGame = false into the next
            // scene.
            GlobalInstance.Instance.RetryGame = false;
            GlobalInstance.Instance.SelectDrone = selectDroneType;
            // Lorvovan and Lightrone fly, LorvovanDrive drives.
            GlobalInstance.Instance.CurrentGameMode = selectDroneType == DroneType.Lorvovan || selectDroneType == DroneType.Lightrone ? GameMode.Game_Flight : GameMode.Game_Drive;

            StartCoroutine(MoveToPlayGame());
        }

        /// <summary>
        /// Waits 0.5 s, starts the fade-out, waits 1 s more, then moves from the active scene to
        /// the selected stage's scene.
        /// </summary>
        IEnumerator MoveToPlayGame()
        {
            yield return new WaitForSeconds(0.5f);

            m_FadeScreen.FadeOut(0f, 1f);
            yield return new WaitForSeconds(1f);

            LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, m_SceneName[selectStageNum], false);
        }

        public void ButtonRanking()
        {
        }


        public void ButtonController()
        {
        }

        /// <summary>
        /// Removes "(Clone)" from every lookup name LinkObject uses except the Lightrone head halo
        /// name. The arm halo names are walked with the arm render names' length.
        /// </summary>
        protected override void ChangeObjectName()
        {
            m_MainCameraName = m_MainCameraName.Replace("(Clone)", string.Empty);
            m_UICameraName = m_UICameraName.Replace("(Clone)", string.Empty);
            m_DroneEyeRenderName[0] = m_DroneEyeRenderName[0].Replace("(Clone)", string.Empty);
            m_DroneEyeRenderName[1] = m_DroneEyeRenderName[1].Replace("(Clone)", string.Empty);
            m_DroneAnimatorName[0] = m_DroneAnimatorName[0].Replace("(Clone)", string.Empty);
            m_DroneAnimatorName[1] = m_DroneAnimatorName[1].Replace("(Clone)", string.Empty);
            m_DroneAnimatorName[2] = m_DroneAnimatorName[2].Replace("(Clone)", string.Empty);
            m_DroneHeadLightName = m_DroneHeadLightName.Replace("(Clone)", string.Empty);
            for (int i = 0; i < m_LorvovanFlightArmRenderName.Length; i++)
            {
                m_LorvovanFlightArmRenderName[i] = m_LorvovanFlightArmRenderName[i].Replace("(Clone)", string.Empty);
                m_LorvovanFlightArmHaloName[i] = m_LorvovanFlightArmHaloName[i].Replace("(Clone)", string.Empty);
            }
        }

        /// <summary>
        /// Goes through every GameObject FindObjectsOfType returns, which leaves out inactive ones.
        /// With the else-if chain each object fills at most one slot, the first name that matches
        /// in this order; a later object with the same name replaces an earlier one.
        /// </summary>
        protected override void LinkObject()
        {
            GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i].name.Equals(m_MainCameraName))
                {
                    m_MainCamera = objects[i].GetComponent<Camera>();
                }
                else if (objects[i].name.Equals(m_UICameraName))
                {
                    m_UICamera = objects[i].GetComponent<Camera>();
                }
                else if (objects[i].name.Equals(m_DroneEyeRenderName[0]))
                {
                    m_DroneEyeRender[0] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_DroneEyeRenderName[1]))
                {
                    m_DroneEyeRender[1] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_DroneAnimatorName[0]))
                {
                    m_DroneAni[0] = objects[i].GetComponent<AnimatorInfo>();
                    m_DroneAni[0].SetAnimator(objects[i].GetComponent<Animator>());
                }
                else if (objects[i].name.Equals(m_DroneAnimatorName[1]))
                {
                    m_DroneAni[1] = objects[i].GetComponent<AnimatorInfo>();
                    m_DroneAni[1].SetAnimator(objects[i].GetComponent<Animator>());
                }
                else if (objects[i].name.Equals(m_DroneAnimatorName[2]))
                {
                    m_DroneAni[2] = objects[i].GetComponent<AnimatorInfo>();
                    m_DroneAni[2].SetAnimator(objects[i].GetComponent<Animator>());
                }
                else if (objects[i].name.Equals(m_DroneHeadLightName))
                {
                    m_DroneHeadLight = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmRenderName[0]))
                {
                    m_LorvovanFlightArmRender[0] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmRenderName[1]))
                {
                    m_LorvovanFlightArmRender[1] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmRenderName[2]))
                {
                    m_LorvovanFlightArmRender[2] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmRenderName[3]))
                {
                    m_LorvovanFlightArmRender[3] = objects[i].GetComponent<Renderer>();
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmHaloName[0]))
                {
                    m_LorvovanFlightArmHalo[0] = objects[i];
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmHaloName[1]))
                {
                    m_LorvovanFlightArmHalo[1] = objects[i];
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmHaloName[2]))
                {
                    m_LorvovanFlightArmHalo[2] = objects[i];
                }
                else if (objects[i].name.Equals(m_LorvovanFlightArmHaloName[3]))
                {
                    m_LorvovanFlightArmHalo[3] = objects[i];
                }
                else if (objects[i].name.Equals(m_LightroneHeadHaloName))
                {
                    mLightroneHeadHalo = objects[i];
                }
            }

            // Registers the global UI font for the text under this transform once the links are
            // made.
            FindAndRegisterFont(transform, GlobalInstance.Instance.UIFont);
        }

        public void ButtonExit()
        {
            // Application.Quit has no effect in the editor.
            Application.Quit();
        }

        public void ButtonExitNo()
        {
            m_PopupExit.SetActive(false);
        }

        public void ButtonHelp()
        {
        }
    }
}
