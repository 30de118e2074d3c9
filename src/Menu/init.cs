/*
 * Runs at startup: it forces a 16:9 window, loads saved play data, then waits for fonts and a
 * minimum delay before moving to the main menu through LoadSceneManager. Update polls
 * GlobalInstance.LoadFont until it reports true and only then checks the timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Global;
using Manager;
using UnityEngine.UI;

namespace Menu
{
    public class Init : MonoBehaviour
    {
        private const float waitTime = 3.0f;
        private float currentTime = 0;
        private bool isLoadedFont;

        void Start()
        {
            isLoadedFont = false;
            GlobalInstance.Instance.FirstRun = true;

            // The two values are equal only when the screen is exactly 16:9; for 1920x1200 they
            // are 120 and about 133.3, so the window is set to 1920x1080 and, since the last
            // argument is false, not fullscreen.
            float adjust_height = Screen.width / 16.0f;
            float adjust_width = Screen.height / 9.0f;

            if(adjust_height != adjust_width)
            {
                float horizontalHeight = Screen.width / 16.0f;
                horizontalHeight *= 9;
                Screen.SetResolution(Screen.width, (int)horizontalHeight, false);
            }

            SaveData.Instance.LoadPlayData();
        }

        // Update is called once per frame
        void Update()
        {
            // The timer starts with the first frame, so time spent loading fonts counts toward the
            // 3 s.
            currentTime += Time.deltaTime;

            if (isLoadedFont == false)
            {
                isLoadedFont = GlobalInstance.Instance.LoadFont();
            }
            else
            {
                if (currentTime > waitTime)
                {
                    LoadSceneManager.MoveScene(SceneManager.GetActiveScene().name, "MainMenu", false);
                }
            }
        }


        string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            // Unlike LoadSceneManager's version, Mac players map to "OSX" here and editors get
            // null.
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }

        string GetRelativePath()
        {
            if (Application.isEditor)
            {
                // The editor path points at an AssetBundles folder under the process's current
                // working directory.
                string path = "file://" + System.Environment.CurrentDirectory.Replace("\\", "/") + "/AssetBundles";
                return path;
            }
            else if (Application.isWebPlayer)
                return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                string path = "file://" + Application.streamingAssetsPath;
                return path;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return Application.streamingAssetsPath;
            }
            else
                return "file://" + Application.streamingAssetsPath;
        }
    }
}
