using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tutorial
{
    public class HeliPad : MonoBehaviour
    {
        [SerializeField]
        private Transform[] m_HeliPad;
        [SerializeField]
        private HeliPadStar[] m_HelipadStar;
        [SerializeField]
        private Transform[] m_LandingPad;

        [SerializeField]
        private AudioSource sndSfx; // Sfx audio source

        [SerializeField]
        private AudioClip clipStar; // Star audio clip

        private TutorialManager mTutorialManager;
        private Transform m_trDrone;

        private Vector3 dronePos;
        private Vector3 helipadAreaPos;

        private int currentIndex;
        private bool m_isFlight;

        void Awake()
        {
            mTutorialManager = GameObject.Find("Tutorial Manager").GetComponent<TutorialManager>();
        }

        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < m_HeliPad.Length; i++)
            {
                m_HelipadStar[i].Initialize(this.transform);
                m_HelipadStar[i].gainStarAction = GainStarAction;
            }

            m_isFlight = false;

            sndSfx.clip = clipStar;
        }

        void Update()
        {
            if (!m_isFlight)
            {
                return;
            }

            if (mTutorialManager.TutorialControl)
            {
                // During the tutorial, area checks start only after step 3.
                if (mTutorialManager.TutorialStep > 3)
                {
                    CheckTutorialArea();
                }
            }
            else
            {
                CheckArea();
            }
        }

        /// <summary>
        /// Horizontal distance under 0.3 and height under 0.7 above the pad count as landed;
        /// CheckHeliPadArea true means not on the pad.
        /// </summary>
        void CheckArea()
        {
            dronePos = m_trDrone.position;
            helipadAreaPos = m_LandingPad[currentIndex].position;

            dronePos.y = 0.0f;
            helipadAreaPos.y = 0.0f;

            float distance = Vector3.Distance(dronePos, helipadAreaPos);
            if (distance < 0.3f)
            {
                if ((m_trDrone.position.y - m_LandingPad[currentIndex].position.y) < 0.7f)
                {
                    mTutorialManager.CheckHeliPadArea = false;
                }
                else
                {
                    mTutorialManager.CheckHeliPadArea = true;
                }

            }
            else
            {
                mTutorialManager.CheckHeliPadArea = true;
            }
        }

        void CheckTutorialArea()
        {
            dronePos = m_trDrone.position;
            helipadAreaPos = m_LandingPad[mTutorialManager.HeliPadNum].position;

            dronePos.y = 0.0f;
            helipadAreaPos.y = 0.0f;

            float distance = Vector3.Distance(dronePos, helipadAreaPos);
            if (distance < 0.3f)
            {
                // Unlike CheckArea, a height of exactly 0.7 counts as landed here.
                mTutorialManager.CheckHeliPadArea = ((m_trDrone.position.y - m_LandingPad[mTutorialManager.HeliPadNum].position.y) > 0.7f) ? true : false;
                mTutorialManager.EnabledTrackingMark = false;
            }
            else
            {
                mTutorialManager.CheckHeliPadArea = true;
                mTutorialManager.EnabledTrackingMark = true;
            }
        }

        public void DisableHeliPad(int index)
        {
            m_HeliPad[index].gameObject.SetActive(false);
        }

        private void DisableStar(int index)
        {
            m_HelipadStar[index].DisableObject();
        }

        public void EnableHeliPad(int index)
        {
            m_HeliPad[index].gameObject.SetActive(true);
            EnableStar(index);
        }

        private void EnableStar(int index)
        {
            m_HelipadStar[index].EnableObject();
        }

        void GainStarAction()
        {
            sndSfx.Play();
        }

        public Vector3 GetLandingPosition(int index)
        {
            return m_LandingPad[index].position;
        }

        /// <summary>
        /// Returns the first pad whose 1 by 1 square around the landing point contains the drone in
        /// x and z, or -1.
        /// </summary>
        public int GetLandingHeliPad()
        {
            Vector3 dronePos = m_trDrone.position;

            for (int i = 0; i < m_HeliPad.Length; i++)
            {
                if (dronePos.x > (m_LandingPad[i].position.x - 0.5f) && dronePos.x < (m_LandingPad[i].position.x +0.5f))
                {
                    if (dronePos.z > (m_LandingPad[i].position.z - 0.5f) && dronePos.z < (m_LandingPad[i].position.z + 0.5f))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        public Vector3 GetWorldPosition(int index)
        {
            return m_HeliPad[index].position;
        }

        /// <summary>
        /// Keeps the pad's own height, moves the star effect with it, and makes this pad the one
        /// CheckArea watches.
        /// </summary>
        public void SetWorldPosition(int index, Vector3 pos)
        {
            pos.y = m_HeliPad[index].position.y;
            m_HeliPad[index].position = pos;
            m_HelipadStar[index].ReSetEffectPostion();

            currentIndex = index;
        }

        public void SetDrone(Transform trDrone)
        {
            m_trDrone = trDrone;
        }

        public void SetFlight(bool isEnable)
        {
            m_isFlight = isEnable;
        }
    }
}
