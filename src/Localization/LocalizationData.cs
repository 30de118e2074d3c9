/*
 * Loads a key-to-text table for the system language from a JSON file in StreamingAssets and serves
 * lookups to UI text. LocalizationData and LocalizationItem mirror the JSON that JsonUtility
 * reads: an object holding an items array of key/value pairs. LocalizationManager is a singleton
 * that persists across scenes. Awake, or the Instance getter when no instance exists, sets it up;
 * Init then sets the three file names and loads the table. GetLocalizedValue answers from that
 * table and falls back to "Empty".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Localization
{
    [Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [Serializable]
    public class LocalizationItem
    {
        public string key;
        [TextArea]
        public string value;
    }

    public class LocalizationManager : MonoBehaviour
    {
        /// <summary>
        /// Member order is the index into m_FileName, so Korean maps to 0, Japanese to 1 and
        /// English to 2.
        /// </summary>
        public enum LanguageType { Language_Ko, Language_Jp, Language_En }
        private static LocalizationManager mInstance = null;
        private static System.Object mLock = new System.Object();
        /// <summary>
        /// Whatever the Inspector holds is replaced in Init.
        /// </summary>
        [SerializeField] private string[] m_FileName;

        private void Init()
        {
            m_FileName = new string[]
            {
                "LocalizedText_ko.json",
                "LocalizedText_jp.json",
                "LocalizedText_en.json",
            };

            LoadLocalizedText();
        }

        public static LocalizationManager Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        // A newly added component runs Awake during AddComponent, which sets
                        // mInstance and loads the text before this getter returns.
                        mInstance = FindObjectOfType(typeof(LocalizationManager)) as LocalizationManager;
                        if (mInstance == null)
                        {
                            GameObject localization = new GameObject("Localization Manager");
                            mInstance = localization.AddComponent<LocalizationManager>();
                        }
                    }
                    return mInstance;
                }
            }
        }

        private void Awake()
        {
            if (mInstance == null)
            {
                mInstance = this;
            }
            else if (mInstance != this)
            {
                Destroy(gameObject);
            }
            // Init fills m_FileName and loads the text.
            Init();
            DontDestroyOnLoad(gameObject);
        }

        private Dictionary<string,string> localizedText;
        private const string missingTextString = "Empty";

        public void LoadLocalizedText()
        {
            // Example: a Japanese system language gives index 1 and "LocalizedText_jp.json"; any
            // language other than Korean or Japanese gives 2 and the English file.
            int languageIndex = GetLanguageIndex();

            string path = string.Empty;
            string dataAsJson = string.Empty;
            LocalizationData loadedData = null;
            localizedText = new Dictionary<string, string>();

            //데이터 로드
            path = System.IO.Path.Combine(Application.streamingAssetsPath, m_FileName[languageIndex]);
            // WWW can read the streaming assets path where it lies inside the package, as on
            // Android, which System.IO cannot; the empty loop blocks the main thread until the
            // read finishes.
            WWW www = new WWW(path);
            while (!www.isDone)
            {

            }
            dataAsJson = www.text;            
            www.Dispose();
            loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);


            //로드된 데이터 할당
            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, which stops loading at that item; JSON
                // without an items array leaves items null and fails at the loop.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

        }

        public void LoadLocalizedText(SystemLanguage langType)//지원하지 않음
        {
            // The file is chosen by system language exactly as in the other overload, then read
            // with System.IO, and an error is logged instead of loading when the file is absent.
            int languageIndex = GetLanguageIndex();

            string path = System.IO.Path.Combine(Application.streamingAssetsPath, m_FileName[languageIndex]);
            localizedText = new Dictionary<string, string>();

            if (System.IO.File.Exists(path))
            {
                //데이터 로드
                string dataAsJson = System.IO.File.ReadAllText(path);
                LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

                //로드된 데이터 할당
                for (int i = 0; i < loadedData.items.Length; i++)
                {
                    localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
                }
            }
            else
            {
                Debug.LogError("Cannot find file!");
            }
        }

        private int GetLanguageIndex()
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                return (int)LanguageType.Language_Ko;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return (int)LanguageType.Language_Jp;
            }

            return (int)LanguageType.Language_En;
        }

        public string GetLocalizedValue(string key)
        {
            // Before any load the table is null; missing keys also give "Empty", while a null key
            // throws from ContainsKey.
            if (localizedText == null)
            {
                return missingTextString;
            }

            string result = missingTextString;
            if (localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }

            return result;
        }
    }
}
