/*
 * Holds tutorial progress: a step, a finer step within it, a helipad number and three bool flags.
 * Each property only reads or writes its backing field, with no range check or side effect, so any
 * int, including a negative one, is stored as given.
 */
using UnityEngine;

namespace Tutorial
{
    public class TutorialManager : MonoBehaviour
    {
        /// <summary>
        /// Fields start at 0 and false; nothing here advances the steps, so any progression comes
        /// from whoever calls the setters.
        /// </summary>
        int heliPadNum;
        int tutorialDetailedStep;
        int tutorialStep;
        bool isCheckHeliPadArea;
        bool isEnabledTrackingMark;
        bool isTutorialControl;



        public bool CheckHeliPadArea
        {
            get
            {
                return isCheckHeliPadArea;
            }

            set
            {
                isCheckHeliPadArea = value;
            }
        }

        public bool EnabledTrackingMark
        {
            get
            {
                return isEnabledTrackingMark;
            }

            set
            {
                isEnabledTrackingMark = value;
            }
        }

        public int HeliPadNum
        {
            get
            {
                return heliPadNum;
            }

            set
            {
                heliPadNum = value;
            }
        }

        public bool TutorialControl
        {
            get
            {
                return isTutorialControl;
            }

            set
            {
                isTutorialControl = value;
            }
        }

        public int TutorialDetailedStep
        {
            get
            {
                return tutorialDetailedStep;
            }

            set
            {
                tutorialDetailedStep = value;
            }
        }

        public int TutorialStep
        {
            get
            {
                return tutorialStep;
            }

            set
            {
                tutorialStep = value;
            }
        }
    }
}
