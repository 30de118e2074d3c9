/*
 * Touch pad for the tutorial; it always uses the flight levers and gates lever drags and the
 * takeoff and landing buttons on the step numbers a TutorialManager reports. While TutorialControl
 * is set and TutorialStep is below 4, only listed detailed steps let each lever or button act;
 * otherwise everything is allowed. Takeoff and landing swap which start and stop buttons are shown
 * and fire the public Action callbacks. TouchLock and TouchUnLock turn pointer hits on those
 * buttons and both touch areas off or on, and m_Ani is a separate animator the tutorial can play,
 * rebind or stop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Tutorial;

namespace Controller
{
    public class TutorialTouchPad : TouchPad
    {
        public Action dragLeftLeverAction;
        public Action dragRightLeverAction;

        public Action buttonTakeoffAction;
        public Action buttonLandingAction;

        [SerializeField]
        private Animator m_Ani;

        [SerializeField]
        private GameObject m_ButtonStart;
        [SerializeField]
        private GameObject m_ButtonStop;
        [SerializeField]
        private GameObject m_ButtonStartOn;
        [SerializeField]
        private GameObject m_ButtonStopOn;

        /// <summary>
        /// Found by object name in Awake; every gating check reads its TutorialControl,
        /// TutorialStep and TutorialDetailedStep.
        /// </summary>
        TutorialManager mTutorialManager;

        /// <summary>
        /// True from a takeoff press until EndTakeoff runs 0.5 seconds later, or until a landing
        /// clears it.
        /// </summary>
        bool isTakeoff;
        bool isLock;

        void Awake()
        {
            // Both lookups are by object name, so a missing object makes the GetComponent call
            // throw.
            mUICamera = GameObject.Find(m_UICameraName).GetComponent<Camera>();
            mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();

            mLeftLever = m_FlightLeftLever;
            mRightLever = m_FlightRightLever;

            mLeftLeverAnimator = m_FlightLeftLeverAnimator;
            mRightLeverAnimator = m_FlightRightLeverAnimator;

            // No canvas is handed to the levers, so Joystick.ProcLever can only use its
            // orthographic branch here; the UI camera is expected to be orthographic.
            mLeftLever.SetUICamera(mUICamera);
            mRightLever.SetUICamera(mUICamera);

            // 시작시 조이스틱 비활성
            mLeftLever.LeverBG.enabled = false;
            mLeftLever.LeverFG.enabled = false;

            mRightLever.LeverBG.enabled = false;
            mRightLever.LeverFG.enabled = false;

            // Alpha Zero Color 만들어서 조이스틱 배경색 지정.
            Color zero = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            // White with zero alpha, so the images stay invisible even after ShowLever re-enables
            // them, until their colour is changed.
            mLeftLever.LeverBG.color = zero;
            mLeftLever.LeverFG.color = zero;

            mRightLever.LeverBG.color = zero;
            mRightLever.LeverFG.color = zero;
        }

        public void ButtonLanding()
        {
            // Example: TutorialStep 2 with detailed step 11 lands; detailed step 6 returns without
            // landing. Outside tutorial control, or from step 4 on, landing always proceeds.
            if (mTutorialManager.TutorialControl)
            {
                if (mTutorialManager.TutorialStep < 4)
                {
                    switch (mTutorialManager.TutorialDetailedStep)
                    {
                        case 5:
                        case 11:
                        case 18:
                            break;
                        default:
                            return;
                    }
                }
            }

            isTakeoff = false;
            DisableControl();
            if (buttonLandingAction != null)
                buttonLandingAction.Invoke();
        }

        public void ButtonTakeoff()
        {
            if (mTutorialManager.TutorialControl)
            {
                // m_Ani is enabled even when the press is then rejected below.
                m_Ani.enabled = true;

                // Under tutorial control, takeoff is blocked at detailed steps 5, 11 and 18 before
                // step 4.
                if (mTutorialManager.TutorialStep < 4 && (mTutorialManager.TutorialDetailedStep == 5
                    || mTutorialManager.TutorialDetailedStep == 11
                    || mTutorialManager.TutorialDetailedStep == 18))
                {
                    return;
                }
            }
            isTakeoff = true;
            // Called by name; the flag clears 0.5 seconds later, so IsTakeOff reports true only
            // briefly.
            Invoke("EndTakeoff", 0.5f);
            // Shows the stop button and hides both start buttons; the levers themselves are not
            // changed here.
            EnabledControl();

            if (buttonTakeoffAction != null)
                buttonTakeoffAction.Invoke();
        }
        void EndTakeoff()
        {
            isTakeoff = false;
        }

        public void DisableControl()
        {
            // Each lever goes back to rest with zero output, even if a finger is still down.
            m_FlightLeftLever.Disable();
            m_FlightRightLever.Disable();

            m_ButtonStart.SetActive(true);
            m_ButtonStopOn.SetActive(false);
            m_ButtonStop.SetActive(false);
        }

        public void DisablePressStopButton()
        {
            m_ButtonStopOn.SetActive(false);
        }

        public void DisablePressTakeoffButton()
        {
            m_ButtonStartOn.SetActive(false);
        }

        void EnabledControl()
        {
            m_ButtonStartOn.SetActive(false);
            m_ButtonStart.SetActive(false);
            m_ButtonStop.SetActive(true);
        }

        public void EnablePressStopButton()
        {
            m_ButtonStopOn.SetActive(true);
        }

        public void EnablePressTakeoffButton()
        {
            m_ButtonStartOn.SetActive(true);
        }

        /// <summary>
        /// Maps screen orientation to a z-rotation: LandscapeLeft gives -90, LandscapeRight 90 and
        /// PortraitUpsideDown 180; Portrait and any other value give no rotation.
        /// </summary>
        Quaternion GetRotFix()
        {
            if (Screen.orientation == ScreenOrientation.Portrait)
                return Quaternion.identity;

            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
                return Quaternion.Euler(0, 0, -90);

            if (Screen.orientation == ScreenOrientation.LandscapeRight)
                return Quaternion.Euler(0, 0, 90);

            if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                return Quaternion.Euler(0, 0, 180);

            return Quaternion.identity;
        }

        protected override void HideLever()
        {
            // ShowLever's delayed call may have turned the animators off.
            LeftLeverAnimator.enabled = true;
            RightLeverAnimator.enabled = true;
            LeftLeverAnimator.SetTrigger("hide");
            RightLeverAnimator.SetTrigger("hide");
        }

        public bool IsTakeOff()
        {
            return isTakeoff;
        }

        /// <summary>
        /// Under tutorial control before step 4, the left lever works only at detailed steps 1, 4,
        /// 7, 10, 13, 15 and 17. These never overlap the right lever's steps, so at most one lever
        /// responds in that phase; at step 5, for example, neither does.
        /// </summary>
        bool IsUseLeftLever()
        {
            if (!mTutorialManager.TutorialControl)
                return true;
            else
            {
                if (mTutorialManager.TutorialStep > 3)
                    return true;

                bool isUse = true;

                switch (mTutorialManager.TutorialDetailedStep)
                {
                    case 1:
                    case 4:
                    case 7:
                    case 10:
                    case 13:
                    case 15:
                    case 17:
                        isUse = true;
                        break;
                    default:
                        isUse = false;
                        break;
                }                    

                return isUse;
            }
        }
        /// <summary>
        /// Under the same conditions, the right lever works only at detailed steps 2, 3, 8, 9, 14
        /// and 16.
        /// </summary>
        bool IsUseRightLever()
        {
            if (!mTutorialManager.TutorialControl)
                return true;
            else
            {
                if (mTutorialManager.TutorialStep > 3)
                    return true;

                bool isUse = true;

                switch(mTutorialManager.TutorialDetailedStep)
                {
                    case 2:
                    case 3:
                    case 8:
                    case 9:
                    case 14:
                    case 16:
                        isUse = true;
                        break;
                    default:
                        isUse = false;
                        break;
                }

                return isUse;
            }
        }
        public override void OnLeftLeverDrag()
        {
            // A lever already bound to a finger ignores further presses on its area.
            if (LeftLever.IsDrag() || !IsUseLeftLever())
                return;

            if (mTutorialManager.TutorialControl)
            {
                // Rebind puts m_Ani back in its default state; the right-lever handler does not do
                // this.
                m_Ani.Rebind();
            }

            if(dragLeftLeverAction != null)
                dragLeftLeverAction.Invoke();

            // Binds the first touch not held by the right lever. Example: the right lever holds
            // finger 0 and fingers 0 and 1 are down, so finger 1 is bound. The screen point is
            // converted with depth 0, and Joystick then sets z to 100.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId != m_FlightRightLever.GetFingerID())
                {
                    LeftLever.OnLeverDrag(touch.fingerId, true, mUICamera.ScreenToWorldPoint(
                        new Vector3(touch.position.x, touch.position.y, 0.0f)
                        ));
                    break;
                }
            }
        }

        public override void OnLeftLeverRelease()
        {
            Vector3 pos = new Vector3(0, 0, 0);
            // Finger -1 and false reset the lever; the position is not used on release.
            LeftLever.OnLeverDrag(-1, false, pos);
        }

        public override void OnRightLeverDrag()
        {
            if (RightLever.IsDrag() || !IsUseRightLever())
                return;

            if (dragRightLeverAction != null)
                dragRightLeverAction.Invoke();

            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId != m_FlightLeftLever.GetFingerID())
                {
                    RightLever.OnLeverDrag(touch.fingerId, true, mUICamera.ScreenToWorldPoint(
                        new Vector3(touch.position.x, touch.position.y, 0.0f)
                        ));
                    break;
                }
            }
        }

        public override void OnRightLeverRelease()
        {
            Vector3 pos = new Vector3(0, 0, 0);
            RightLever.OnLeverDrag(-1, false, pos);
        }

        public void PlayLeverAmation(string trigger)
        {
            // Enabling comes first because StopLeverAnimation leaves m_Ani disabled.
            m_Ani.enabled = true;
            m_Ani.SetTrigger(trigger);
        }

        /// <summary>
        /// Same outcome as a landing press, but with no tutorial step check.
        /// </summary>
        public void ReleaseFlightStop()
        {
            isTakeoff = false;
            DisableControl();

            if (buttonLandingAction != null)
                buttonLandingAction.Invoke();
        }

        public void StopLeverAnimation()
        {
            // 작동 중지
            m_Ani.Rebind();
            // The Rebind just above leaves what m_Ani animates in its default state rather than
            // partway through a clip before it is switched off.
            m_Ani.enabled = false;
        }

        public void TouchLock()
        {
            // With raycastTarget off these Images no longer receive UI pointer hits; each object
            // needs an Image component, and the pressed-state objects are left as they are.
            m_ButtonStart.GetComponent<Image>().raycastTarget = false;
            m_ButtonStop.GetComponent<Image>().raycastTarget = false;

            m_LeftLeverArea.GetComponent<Image>().raycastTarget = false;
            m_RightLeverArea.GetComponent<Image>().raycastTarget = false;
        }
        public void TouchUnLock()
        {
            m_ButtonStart.GetComponent<Image>().raycastTarget = true;
            m_ButtonStop.GetComponent<Image>().raycastTarget = true;

            m_LeftLeverArea.GetComponent<Image>().raycastTarget = true;
            m_RightLeverArea.GetComponent<Image>().raycastTarget = true;
        }
    }
}
