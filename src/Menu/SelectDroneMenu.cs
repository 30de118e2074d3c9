/*
 * Inspector-editable record for one drone menu entry, whose IsEnabled property shows or hides
 * m_Object and keeps its flag in step.
 */
using UnityEngine;

namespace Menu
{
    [System.Serializable]
    public class SelectDroneMenu
    {
        private bool mIsEnabled = false;

        public bool m_IsAvailable = false;
        public GameObject m_Object;
        public Animator m_MenuAni;
        public ButtonActivate[] m_Button;

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set 
            {
                // m_Object must be assigned, or this throws a NullReferenceException.
                if(value == true)
                {
                    m_Object.SetActive(true);
                }
                else
                {
                    m_Object.SetActive(false);
                }
                mIsEnabled = value; 
            }
        }
    }
}
