using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tutorial
{
    public class FlightGuide : MonoBehaviour
    {
        public GameObject m_Arrow;

        private string m_sAniName;

        private string m_sArrowEnable = "Arrow_Enable";

        private TextAsset m_Text;

        private enum FlightGuideType
        {
            GUIDE_NONE = 0,
            GUIDE_HAND_TURN,
            GUIDE_TAKEOFF,
            GUIDE_UP_ONE,
            GUIDE_UP_TWO,
            GUIDE_DOWN,
            GUIDE_FRONT,
            GUIDE_BACK,
            GUIDE_LEFT,
            GUIDE_RIGHT,
            GUIDE_STOP,
            GUIDE_YAW,
            GUIDE_ETC
        };

        private enum FlightGuideText
        {
            READYONE = 0,
            READYONE_SUB,
            READYTWO
        };

        public string arrowUP;
        public string arrowDown;
        public string arrowFront;
        public string arrowBack;
        public string arrowLeft;
        public string arrowRight;

        /// <summary>
        /// ArrowGuide On
        /// </summary>
        /// <param name="sName">Aniamtion Name</param>
        public void PlayArrow(string sName)
        {
            m_sAniName = sName;

            m_Arrow.SetActive(true);
            m_Arrow.GetComponent<Animation>().Play(sName);
        }

        /// <summary>
        /// Stops the enable animation and replays the last name given to PlayArrow.
        /// </summary>
        void ChangePlayArrow()
        {
            m_Arrow.GetComponent<Animation>().Stop(m_sArrowEnable);
            m_Arrow.GetComponent<Animation>().Play(m_sAniName);
        }

        /// <summary>
        /// Arrow Disable
        /// </summary>
        public void DisableArrow()
        {
            m_Arrow.SetActive(false);
        }

        /// <summary>
        /// Stop Arrow with Name
        /// </summary>
        /// <param name="sName"></param>
        public void StopArrow(string sName)
        {
            m_Arrow.GetComponent<Animation>().Stop(sName);
            m_Arrow.SetActive(false);
        }
    }
}
