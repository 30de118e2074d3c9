/*
 * Plays m_AudioClip once through m_AudioSource on each click. In Awake it hooks the same handler
 * onto a Button's onClick and onto an EventTrigger's pointer-click entry, whichever of them is on
 * the GameObject.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI
{
    public class ButtonClickSound : MonoBehaviour
    {
        public AudioSource m_AudioSource;
        public AudioClip m_AudioClip;

        void Awake()
        {
            Button button = GetComponent<Button>();

            if (button != null)
            {
                button.onClick.AddListener(PlaySound);
            }

            EventTrigger eventTrigger = GetComponent<EventTrigger>();
            if (eventTrigger != null)
            {
                // SingleOrDefault throws if the trigger holds more than one PointerClick entry;
                // with none, nothing is hooked.
                var eventEntry = eventTrigger.triggers.SingleOrDefault(a => a.eventID == EventTriggerType.PointerClick);
                if (eventEntry != null)
                {
                    eventEntry.callback.AddListener(_ =>
                        {
                            PlaySound();
                        });
                }
            }
        }

        /// <summary>
        /// Reads m_AudioSource at each click, so a source given later through SetAudioSource is
        /// used from then on.
        /// </summary>
        void PlaySound()
        {
            m_AudioSource.PlayOneShot(m_AudioClip);
        }

        public void SetAudioSource(AudioSource audioSrc)
        {
            m_AudioSource = audioSrc;
        }
    }
}
