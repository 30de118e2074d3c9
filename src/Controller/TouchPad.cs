/*
 * Shared base for the on-screen touch pads, holding a drive pair and a flight pair of Joystick
 * levers with their animators. A subclass's Awake copies one pair into mLeftLever and mRightLever
 * and the matching animators into mLeftLeverAnimator and mRightLeverAnimator. The LeftLever and
 * RightLever properties, ShowLever and DisableLeverAnimator then use those fields, which stay null
 * until the subclass has chosen. Subclasses supply HideLever and the drag and release handlers
 * that pass touches to the chosen levers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    public abstract class TouchPad : MonoBehaviour
    {
        [Header("Camera")]
        [SerializeField]
        protected string m_UICameraName;
        protected Camera mUICamera;


        [Header("Canvas")]
        [SerializeField]
        protected Canvas m_Canvas;
        protected Transform mCanvasTransform;


        [Header("Joystick")]
        [SerializeField]
        protected GameObject m_DriveLever;
        [SerializeField]
        protected GameObject m_FlightLever;

        [SerializeField]
        protected Joystick m_DriveLeftLever;
        [SerializeField]
        protected Joystick m_DriveRightLever;
        [SerializeField]
        protected Joystick m_FlightLeftLever;
        [SerializeField]
        protected Joystick m_FlightRightLever;

        [SerializeField]
        protected GameObject m_LeftLeverArea;
        [SerializeField]
        protected GameObject m_RightLeverArea;

        [Header("Animator")]
        [SerializeField]
        protected Animator m_DriveLeftLeverAnimator;
        [SerializeField]
        protected Animator m_DriveRightLeverAnimator;
        [SerializeField]
        protected Animator m_FlightLeftLeverAnimator;
        [SerializeField]
        protected Animator m_FlightRightLeverAnimator;

        /// <summary>
        /// The pair in use, chosen by the subclass; the Drive and Flight fields above are only the
        /// sources it picks from.
        /// </summary>
        protected Joystick mLeftLever;
        protected Joystick mRightLever;

        protected Animator mLeftLeverAnimator;
        protected Animator mRightLeverAnimator;

        #region Property
        public Joystick LeftLever
        {
            get { return mLeftLever; }
        }
        public Joystick RightLever
        {
            get { return mRightLever; }
        }

        public Animator LeftLeverAnimator
        {
            set { mLeftLeverAnimator = value; }
            get { return mLeftLeverAnimator; }
        }

        public Animator RightLeverAnimator
        {
            set { mRightLeverAnimator = value; }
            get { return mRightLeverAnimator; }
        }
        #endregion

        /// <summary>
        /// The drive and flight lever roots may be left unassigned, hence the null checks; the
        /// touch areas below are not checked and must be assigned.
        /// </summary>
        public void DisableDriveLever()
        {
            if (m_DriveLever != null)
            {
                m_DriveLever.SetActive(false);
            }
        }

        public void DisableFlightLever()
        {
            if (m_FlightLever != null)
            {
                m_FlightLever.SetActive(false);
            }
        }

        /// <summary>
        /// Called by name through Invoke in ShowLever, so renaming it breaks that delayed call.
        /// </summary>
        protected void DisableLeverAnimator()
        {
            mLeftLeverAnimator.enabled = false;
            mRightLeverAnimator.enabled = false;
        }

        public void DisableTouchArea()
        {
            m_LeftLeverArea.SetActive(false);
            m_RightLeverArea.SetActive(false);
        }

        public void EnableDriveLever()
        {
            if (m_DriveLever != null)
            {
                m_DriveLever.SetActive(true);
            }
        }

        public void EnableFlightLever()
        {
            if (m_FlightLever != null)
            {
                m_FlightLever.SetActive(true);
            }
        }

        public void EnableTouchArea()
        {
            m_LeftLeverArea.SetActive(true);
            m_RightLeverArea.SetActive(true);
        }

        public abstract void OnLeftLeverDrag();
        public abstract void OnLeftLeverRelease();

        public abstract void OnRightLeverDrag();
        public abstract void OnRightLeverRelease();

        public void ShowLever()
        {
            // The drive images are shown when the drive root exists and is itself active;
            // otherwise the flight images are, so all four flight joysticks must then be assigned.
            if (m_DriveLever != null && m_DriveLever.activeSelf)
            {
                m_DriveLeftLever.LeverBG.enabled = true;
                m_DriveLeftLever.LeverFG.enabled = true;

                m_DriveRightLever.LeverBG.enabled = true;
                m_DriveRightLever.LeverFG.enabled = true;
            }
            else
            {
                m_FlightLeftLever.LeverBG.enabled = true;
                m_FlightLeftLever.LeverFG.enabled = true;

                m_FlightRightLever.LeverBG.enabled = true;
                m_FlightRightLever.LeverFG.enabled = true;
            }

            // The triggers go to the animators the subclass chose, which need not be the pair
            // whose images were enabled above.
            mLeftLeverAnimator.SetTrigger("show");
            mRightLeverAnimator.SetTrigger("show");

            // After 1.5 seconds both animators are switched off, so anything that animates them
            // again must re-enable them first.
            Invoke("DisableLeverAnimator", 1.5f);
        }

        protected abstract void HideLever();
    }
}
