/*
 * Keeps game-wide state in a persistent singleton component that other scripts read and write
 * through properties. The state covers controller input records, mode, camera and drone choice,
 * file paths, counters and flags. The instance is stored by the first Awake or by the first read
 * of Instance. Init, called from both places, creates the controller records, keeps the object
 * across scene loads and builds the BGM and save paths. LoadFont loads the UI font from Resources
 * on demand and caches it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Global
{
   /// <summary>
   /// Plain input record for one controller: two floats plus held, down and up flags for a trigger
   /// and a button. Init creates one for each hand.
   /// </summary>
   public class DFController
   {
      public float    x, y;
      
      public bool   isTrigger;
      public bool   isTriggerDown;
      public bool   isTriggerUp;

      public bool   isButton;
      public bool   isButtonDown;
      public bool   isButtonUp;
   }

   public class GlobalInstance : MonoBehaviour
   {
      private static GlobalInstance mInstance;

      /// <summary>
      /// Serializes the find-or-create step in Instance. The Unity calls inside it still have to
      /// come from the main thread.
      /// </summary>
      private static object mLock = new object();

	  private Font	   mFont;

      private DFController	    mControllerLeft;
      private DFController	    mControllerRight;
      private GameMode	mGameMode;
      private CameraType	mCameraType;
      private DroneType	mSelectDrone;
      /// <summary>
      /// Created inline so BGMClip is not null before any setter runs. The setter accepts any list,
      /// including null.
      /// </summary>
      private List<AudioClip>   mBGMClip = new List<AudioClip>();

      /// <summary>
      /// Fixed values exposed read-only through CameraResetTime and DroneResetTime.
      /// </summary>
      private const float	mCameraResetTime = 2.2f;
      private const float	mDroneResetTime = 2.0f;

      private string bgmPath;
      private string wavPath;
      private string savebgmPath;

      private int    mLinkObjectCount = 0;
      private int    mCurrentLinkObjectCount = 0;
      private int    mLastCourseNumber = 0;
      private int    mGetCandyCount;
      private int    mBestLandingScore = 0;

      private int    courseSaveCount = 0;

      private bool   isSceneLoadComplete;
      private bool   isFirstRun;
      private bool   isEditFirstRun;
      private bool   isPlay;
      private bool   isRetry;
      private bool   isSkipLandingTutorial = false;
      private bool   isCompleteLandingTutorial = false;

	  #region Property
	  public Font UIFont
	  {
	  	get
	  	{
	  		return mFont;
	  	}
	  }
      public DFController ControllerLeft
      {
         get
         {
            return mControllerLeft;
         }
         set
         {
            this.mControllerLeft = value;
         }
      }

      public DFController ControllerRight
      {
         get
         {
            return mControllerRight;
         }
         set
         {
            mControllerRight = value;
         }
      }

      /// <summary>
      /// Auto-property that Init never assigns, so it starts at the enum's default value.
      /// </summary>
      public ControllerType ControlType
      {
         get;
         set;
      }

      public GameMode CurrentGameMode
      {
         get
         {
            return mGameMode;
         }
         set
         {
            mGameMode = value;
         }
      }

      public CameraType CurrentCamera
      {
         get
         {
            return mCameraType;
         }
         set
         {
            mCameraType = value;
         }
      }

      public DroneType SelectDrone
      {
         get
         {
            return mSelectDrone;
         }
         set
         {
            mSelectDrone = value;
         }
      }

      public List<AudioClip> BGMClip
      {
         get
         {
            return mBGMClip;
         }
         set
         {
            mBGMClip = value;
         }
      }

      /// <summary>
      /// Init builds this as the folder above Application.dataPath plus "/BGM". It stays null until
      /// Init runs.
      /// </summary>
      public string BgmPah
      {
         get
         {
            return bgmPath;
         }
      }

      public string WavPah
      {
         get
         {
            return wavPath;
         }
      }

      public string SaveBgmPath
      {
         get
         {
            return savebgmPath;
         }
      }

      /// <summary>
      /// These two are plain counters with no checks. RippleEffect.LinkObject raises
      /// CurrentLinkObjectCount by one each time it links.
      /// </summary>
      public int LinkObjectCount
      {
         get
         {
            return mLinkObjectCount;
         }
         set
         {
            mLinkObjectCount = value;
         }
      }

      public int CurrentLinkObjectCount
      {
         get
         {
            return mCurrentLinkObjectCount;
         }
         set
         {
            mCurrentLinkObjectCount = value;
         }
      }

      public int LastCourseNumber
      {
         get
         {
            return mLastCourseNumber;
         }
         set
         {
            mLastCourseNumber = value;
         }
      }

      public int GetCandyCount
      {
         get
         {
            return mGetCandyCount;
         }
         set
         {
            mGetCandyCount = value;
         }
      }

      public int CurrentCourseSaveCount
      {
         get
         {
            return courseSaveCount;
         }
         set
         {
            courseSaveCount = value;
         }
      }

      public int BestLandingScore
      {
         get
         {
            return mBestLandingScore;
         }
         set
         {
            mBestLandingScore = value;
         }
      }

      public float CameraResetTime
      {
         get
         {
            return mCameraResetTime;
         }
      }

      public float DroneResetTime
      {
         get
         {
            return mDroneResetTime;
         }
      }

      public bool SceneLoadComplete
      {
         get
         {
            return isSceneLoadComplete;
         }
         set
         {
            isSceneLoadComplete = value;
         }
      }

      public bool FirstRun
      {
         get
         {
            return isFirstRun;
         }
         set
         {
            isFirstRun = value;
         }
      }

      public bool EditFirstRun
      {
         get
         {
            return isEditFirstRun;
         }
         set
         {
            isEditFirstRun = value;
         }
      }

      public bool PlayGame
      {
         get
         {
            return isPlay;
         }
         set
         {
            isPlay = value;
         }
      }

      public bool RetryGame
      {
         get
         {
            return isRetry;
         }
         set
         {
            isRetry = value;
         }
      }

      public bool SkipLandingTutorial
      {
         get
         {
            return isSkipLandingTutorial;
         }
         set
         {
            isSkipLandingTutorial = value;
         }
      }
      #endregion //Property

      /// <summary>
      /// Returns the stored instance if there is one, otherwise the first one in the scene,
      /// otherwise a new object; either is initialized here.
      /// </summary>
      public static GlobalInstance Instance
      {
         get
         {
            lock( mLock )
            {
               if (mInstance == null)
               {
                  // A component already in the scene is used before a new object is created.
                  mInstance = FindObjectOfType(typeof(GlobalInstance)) as GlobalInstance;

                  if (mInstance == null)
                  {
                     GameObject obj = new GameObject( "Global Instance" );
                     mInstance = obj.AddComponent<GlobalInstance>();
                  }
                  mInstance.Init();
               }

               return mInstance;
            }
         }
      }

      void Awake()
      {
         // Only the first instance to wake initializes itself and becomes the stored one. A later
         // instance is neither initialized nor destroyed here, and the stored reference is not
         // replaced.
         if( mInstance == null )
         {
            Init();
            mInstance = this;
         }
      }

      /// <summary>
      /// Korean maps to 0 and Japanese to 1. Every other system language, English included, maps to
      /// 2.
      /// </summary>
      public int GetLanguageIndex ()
      {
         if( Application.systemLanguage == SystemLanguage.Korean )
         {
            return 0;
         }
         else if( Application.systemLanguage == SystemLanguage.Japanese )
         {
            return 1;
         }
         else
         {
            return 2;
         }
      }

      /// <summary>
      /// Sets the third-person camera as the starting choice and clears both tutorial flags.
      /// Counters, mode and drone choice are not touched.
      /// </summary>
      void Init()
      {
         mControllerLeft = new DFController();
         mControllerRight = new DFController();
         // Turning off useGUILayout skips the layout pass of OnGUI for this component.
         useGUILayout = false;

         // Keeps the whole GameObject across scene loads, so the static reference stays valid
         // after a scene change.
         DontDestroyOnLoad( this );

         // Drops the last segment of dataPath. For "/game/App_Data" the BGM folder becomes
         // "/game/BGM".
         int lastPathIndex = Application.dataPath.LastIndexOf( "/" );
         string path = Application.dataPath.Substring( 0, lastPathIndex );
         path += "/BGM";
         bgmPath = path;
         savebgmPath = Application.persistentDataPath + "/bgmlist.sav";
         wavPath = Application.dataPath + "/Resources/wav";
         mCameraType = CameraType.Camera_Third;

         isSkipLandingTutorial = false;
         isCompleteLandingTutorial = false;
      }

      public bool LoadFont()
      {
         if( mFont == null )
         {
			 // Resources.Load returns null when no asset has that name, and the as-cast gives null
			 // for a non-Font asset. In either case the next call tries again.
			 mFont = Resources.Load("NotoHanSansK") as Font;
         }

		 return (mFont != null);
      }
   }
}
