/*
 * Moves between scenes through an intermediate "Loading" scene, loading the next scene's asset
 * bundles into a prefab cache and instantiating the prefabs once that scene is active. MoveScene
 * stores the target and a skip flag in static fields and loads "Loading"; that scene's Start calls
 * StartLoad, which picks the SceneInfo entry for the target and either loads it directly or runs
 * CheckLoadAsset. CheckLoadAsset starts LoadAssetFromLocalDisk for one bundle at a time, then
 * loads the scene and starts CreateObject, which waits for the scene, instantiates the listed
 * prefabs and sets SceneLoadComplete on GlobalInstance. The object survives scene loads, so its
 * coroutines and cache persist across each switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using Menu;

namespace Manager
{
    public class LoadSceneManager : MonoBehaviour
    {
        private static LoadSceneManager mInstance = null;
        private static System.Object mLock = new System.Object();
        [Serializable]
        public class SceneInfo
        {
            public string sceneName;
            public AssetInfo[] assetInfo;
        }

        [Serializable]
        public class AssetInfo
        {
            public string assetName;
            public string objectName;
            public bool isStatic;
        }

        [SerializeField] private SceneInfo[] m_SceneInfo;

        public SceneInfo CurrentScene
        {
            // sceneIndex is 0 until StartLoad finds a match, and keeps the previous scene's index
            // when nextSceneName matches no entry.
            get { return m_SceneInfo[sceneIndex]; }
        }


        /// <summary>
        /// Static so that MoveScene can set it without an instance; StartLoad and ReStartScene read
        /// it later.
        /// </summary>
        private static string nextSceneName;
        /// <summary>
        /// Keyed by asset name in LoadAssetFromLocalDisk but looked up by objectName in
        /// CreateObject, so an AssetInfo's objectName must equal a loaded asset's name for that
        /// asset to be instantiated.
        /// </summary>
        private Dictionary<string,GameObject> cache = new Dictionary<string, GameObject>();
        private int languageType = 0;
        private int sceneIndex;
        private string assetBundlesPath = "AssetBundles";
        /// <summary>
        /// Handshake flag: CheckLoadAsset clears it before starting a bundle load and
        /// LoadAssetFromLocalDisk sets it when finished, so bundles load one after another.
        /// </summary>
        private bool isLoadAssetBundle;
        private static bool isSkipLoadAssetBundle;

        public int AssetCount
        {
            get { return cache.Count; }
        }

        public static LoadSceneManager Instance
        {           
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = FindObjectOfType(typeof(LoadSceneManager)) as LoadSceneManager;
                        if(mInstance == null)
                        {
                            GameObject loadSceneManager = new GameObject("LoadSceneManager");
                            mInstance = loadSceneManager.AddComponent<LoadSceneManager>();
                        }
                        else
                        {
                            // Only an instance found in the scene is initialised here; a created
                            // one runs Awake, and with it Init, inside AddComponent.
                            mInstance.Init();
                        }
                    }
                    return mInstance;
                }
            }
        }

        private void Awake()
        {         
            // A second instance leaves mInstance unchanged and is neither destroyed nor
            // initialised.
            if (mInstance == null)
            {
                Init();
                mInstance = this;
            }
        }

        /// <summary>
        /// 기본설정
        /// </summary>
        private void Init()
        {
            //GUI레이아웃 끔
            useGUILayout = false;
            // Keeps this object, with its running coroutines and cache, alive through
            // SceneManager.LoadScene.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// 다음씬에 필요한 에셋번들을 순서대로 로드
        /// </summary>
        private IEnumerator CheckLoadAsset()
        {
            bool isEnd = false;
            int currentLoadCount = 0;
            isLoadAssetBundle = true;

            while(!isEnd)
            {
                if(isLoadAssetBundle)
                {
                    // With an empty assetInfo array the loop ends on its first pass; with three
                    // entries it starts loads for indices 0, 1 and 2, each waiting until the
                    // previous load sets isLoadAssetBundle again.
                    if (currentLoadCount < m_SceneInfo[sceneIndex].assetInfo.Length)
                    {
                        isLoadAssetBundle = false;
                        StartCoroutine(LoadAssetFromLocalDisk(m_SceneInfo[sceneIndex].assetInfo[currentLoadCount]));
                        currentLoadCount++;
                    }
                    else
                    {
                        isEnd = true;
                    }
                }
                yield return null;
            }          
            // LoadScene takes effect on a later frame, so CreateObject first sees the Loading
            // scene and polls until the active scene is nextSceneName.
            StartCoroutine(CreateObject());
            SceneManager.LoadScene(nextSceneName);
        }

        /// <summary>
        /// 다음씬에 사용할 오브젝트 생성
        /// </summary>
        private IEnumerator CreateObject()
        {
            bool isEnd = false;
            bool isNextScene = false;
            int createCount = 0;
            WaitForSeconds waitSecond = new WaitForSeconds(0.1f);

            while(!isEnd)
            {
                Scene _scene = SceneManager.GetActiveScene();

                if(isNextScene)
                {
                    // One cached prefab is instantiated per 0.1 s tick, and createCount advances
                    // only when the current objectName is in the cache.
                    if (cache.ContainsKey(m_SceneInfo[sceneIndex].assetInfo[createCount].objectName) == true)
                    {
                        // Instantiate places the clone in the active scene, so it is unloaded with
                        // that scene while the cached prefab stays.
                        GameObject child = Instantiate(cache[m_SceneInfo[sceneIndex].assetInfo[createCount].objectName]);
                        createCount++;
                    }
                    if(createCount >= m_SceneInfo[sceneIndex].assetInfo.Length)
                    {
                        isEnd = true;
                    }
                }
                else if(_scene.name.Equals(nextSceneName))
                {
                    isNextScene = true;
                }
                yield return waitSecond;
            }
            // Tells other code the scene and its objects are ready; StartLoad and ReStartScene
            // clear it first.
            Global.GlobalInstance.Instance.SceneLoadComplete = true;
        }

        public GameObject GetObject(string assetName)
        {
            // Returns the cached prefab itself, not a clone, or null when the name is absent.
            if(cache.ContainsKey(assetName) == true)
            {
                return cache[assetName];
            }
            return null;
        }

        /// <summary>
        /// 모든 에셋번들 삭제
        /// </summary>
        private void RemoveAllObject()
        {
            cache.Clear();
        }

        /// <summary>
        /// 사용할 오브젝트 삭제
        /// </summary>
        public void RemoveObject(string assetName)
        {
            // A name not in the cache is ignored.
            cache.Remove(assetName);
        }

        /// <summary>
        /// 씬 재시작
        /// </summary>
        public void ReStartScene()
        {
            // Reuses the cache and sceneIndex from the last StartLoad, so no bundle is read again.
            Global.GlobalInstance.Instance.SceneLoadComplete = false;
            SceneManager.LoadScene(nextSceneName);
            StartCoroutine(CreateObject());
        }

        private void SetTransform(Transform trans)
        {
            trans.localScale = new Vector3(1, 1, 1);
            trans.localPosition = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// platform에 따라 폴더를 구분해 줍니다.
        /// </summary>
        private static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            // Mac editor and player share the "iOS" folder with iPhone; other platforms return
            // null, which string concatenation in LoadAssetFromLocalDisk turns into an empty
            // segment.
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXDashboardPlayer:
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "Windows";
                default:
                    return null;
            }
        }

        private string GetRelativePath()
        {
            if (Application.isEditor)
                return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/");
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

        /// <summary>
        /// 에셋번들 전체 로드
        /// </summary>
        private IEnumerator LoadAssetFromLocalDisk(AssetInfo assetInfo)
        {
            string path = assetBundlesPath + "/" + GetPlatformFolderForAssetBundles(Application.platform) + "/" + assetInfo.assetName;
            path = GetPlatformFolderForAssetBundles(Application.platform) + "/" + assetInfo.assetName;
            // Example: on Android with assetName "map" the bundle is read from streamingAssetsPath
            // + "/Android/map".
            AssetBundleCreateRequest myLoadedAssetBundle = AssetBundle.LoadFromFileAsync(System.IO.Path.Combine(Application.streamingAssetsPath + "/", path));

            yield return new WaitWhile(() => !myLoadedAssetBundle.isDone);

            AssetBundle _assetbundle = myLoadedAssetBundle.assetBundle;
            string[] _assetNames = _assetbundle.GetAllAssetNames();
            for (int count = 0; count < _assetNames.Length; ++count)
            {
                AssetBundleRequest resultObject = _assetbundle.LoadAssetAsync<GameObject>(_assetNames[count]);
                yield return new WaitWhile(() => !resultObject.isDone);

                if(assetInfo.isStatic == true)
                {
                    GameObject obj = resultObject.asset as GameObject;
                    // Passing true includes inactive children; their mesh objects are combined for
                    // static batching with obj as the root.
                    MeshFilter[] meshFilters = obj.transform.GetComponentsInChildren<MeshFilter>(true);
                    GameObject[] gameObjects = new GameObject[meshFilters.Length];
                    for (int index = 0; index < meshFilters.Length; index++)
                    {
                        gameObjects[index] = meshFilters[index].gameObject;
                    }

                    StaticBatchingUtility.Combine(gameObjects, obj);
                }

                // Dictionary.Add throws if two assets share a name, which ends this coroutine
                // before isLoadAssetBundle is set.
                cache.Add(resultObject.asset.name, resultObject.asset as GameObject);
            }
            // Unload(false) frees the bundle but keeps the loaded prefabs that the cache holds.
            myLoadedAssetBundle.assetBundle.Unload(false);
            isLoadAssetBundle = true;
        }

        /// <summary>
        /// 씬 이동
        /// </summary>
        public static void MoveScene(string prevScene, string nextScene, bool isSkip)
        {
            // Only static fields are set here, so this works before any LoadSceneManager exists.
            nextSceneName = nextScene;
            isSkipLoadAssetBundle = isSkip;
            SceneManager.LoadScene("Loading");
        }

        /// <summary>
        /// 로딩 시작하면 실행해줌
        /// </summary>
        public void StartLoad()
        {
            // Resets the shared counters and empties the cache before each load, dropping the
            // previous scene's prefabs.
            Global.GlobalInstance.Instance.SceneLoadComplete = false;
            Global.GlobalInstance.Instance.LinkObjectCount = 0;
            Global.GlobalInstance.Instance.CurrentLinkObjectCount = 0;
            cache.Clear();

            for(int count = 0; count < m_SceneInfo.Length; count++)
            {
                if(m_SceneInfo[count].sceneName.Equals(nextSceneName) == true)
                {
                    sceneIndex = count;
                    break;
                }
            }

            if (isSkipLoadAssetBundle == true)
            {
                Global.GlobalInstance.Instance.SceneLoadComplete = true;
                SceneManager.LoadScene(nextSceneName);
            }
            else
            {
                StartCoroutine(CheckLoadAsset());
            }
            // The skip flag covers a single load only.
            isSkipLoadAssetBundle = false;
        }
    }
}
