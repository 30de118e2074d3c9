/*
 * Exposes four end methods, Open, Close, FirstEtc and SecondEtc, for animation events to call by
 * name, beside four public event-system fields with matching names that start null. An animation
 * event calls its method by name, so renaming a method breaks any event that names it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lorvovan.Common
{
    public class AnimationListener : MonoBehaviour
    {
        // Member Variable Area
        // ==================================================
        public UnityEventQueueSystem m_Open = null;
        public UnityEventQueueSystem m_Close = null;
        public UnityEventQueueSystem m_FirstEtc = null;
        public UnityEventQueueSystem m_SecondEtc = null;
        // ==================================================

        // Member Method Area
        // ==================================================
        // Called from the animation
        public void End_Open()
        {
        }

        public void End_Close()
        {
        }

        public void End_FirstEtc()
        {
        }

        public void End_SecondEtc()
        {
        }
        // ==================================================
    }
}
