/*
 * Fills the Text component on the same GameObject with the localized string for m_Key, once, at
 * Start.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Localization;

namespace Localization
{
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField] private string m_Key;

        private void Start()
        {
            Text myText = GetComponent<Text>();
            myText.text = LocalizationManager.Instance.GetLocalizedValue(m_Key);
        }
    }
}
