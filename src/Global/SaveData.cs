/*
 * Stores small key/value lists as JSON files under Application.persistentDataPath using
 * JsonUtility. Each file holds a JsonSaveData whose items are string pairs, and reads scan the
 * list by key. Play settings move between playdata.sav and GlobalInstance. Best times are kept per
 * drone type as numbered min/sec/milli triples. SaveData is a persistent singleton found or
 * created the same way as GlobalInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Global
{
   [System.Serializable]
   public class JsonSaveData
   {
      /// <summary>
      /// JsonUtility serializes public fields of [Serializable] classes, so items is written as a
      /// JSON array of key/value objects. A Dictionary field would not be serialized.
      /// </summary>
      public List<JsonSaveDataItem> items = new List<JsonSaveDataItem>();
   }

   [System.Serializable]
   public class JsonSaveDataItem
   {
      public string key;
      public string value;

      public JsonSaveDataItem( string _key, string _value )
      {
         key = _key;
         value = _value;
      }
   }

   public class SaveData : MonoBehaviour
   {
      private static SaveData mInstance;
      private static object mLock = new object();
      private const int settingItemLength = 1;

      /// <summary>
      /// Same find-or-create-then-Init pattern as GlobalInstance.Instance, under its own lock.
      /// </summary>
      public static SaveData Instance
      {
         get
         {
            lock( mLock )
            {
               if (mInstance == null)
               {
                  mInstance = FindObjectOfType(typeof(SaveData)) as SaveData;

                  if (mInstance == null)
                  {
                     GameObject obj = new GameObject("Save Data");
                     mInstance = obj.AddComponent<SaveData>();
                  }

                  mInstance.Init();
               }

               return mInstance;
            }
         }
      }

      void Awake()
      {
         if( mInstance == null )
         {
            Init();
            mInstance = this;
         }
      }

      /// <summary>
      /// Linear scan that returns the first item whose key matches exactly. With duplicate keys the
      /// earliest wins, and a missing key gives null.
      /// </summary>
      string GetJsonValue( JsonSaveData _data, string _key )
      {
         for( int i = 0; i < _data.items.Count; ++i )
         {
            if( _data.items[i].key.Equals( _key ) == true )
            {
               return _data.items[i].value;
            }
         }

         return null;
      }

      void Init()
      {
         useGUILayout = false;
         // Survives scene loads so the instance returned by Instance stays valid.
         DontDestroyOnLoad( this );
      }

      public bool IsExist( string path )
      {
         bool result = false;

         result = File.Exists(path);

         return result;
      }

      /// <summary>
      /// Any drone type other than Lorvovan and LorvovanDrive uses the lightrone file, the same
      /// choice SaveWhiteCityRecordTime makes.
      /// </summary>
      public Dictionary<string, int> LoadWhiteCityRecordTime( DroneType _droneType )
      {
         string path = string.Empty;

         if( _droneType == DroneType.Lorvovan )
         {
            path = Application.persistentDataPath + "/whitecity_lorvovan.sav";
         }
         else if( _droneType == DroneType.LorvovanDrive )
         {
            path = Application.persistentDataPath + "/whitecity_lorvovanDrive.sav";
         }
         else
         {
            path = Application.persistentDataPath + "/whitecity_lightrone.sav";
         }

         Dictionary<string, int> timeRecord = new Dictionary<string, int>();

         // A missing file gives an empty dictionary, not null.
         if( File.Exists( path ) == true )
         {
            var jsonString = File.ReadAllText( path );

            JsonSaveData loadJson = new JsonSaveData();
            loadJson = JsonUtility.FromJson<JsonSaveData>( jsonString );

            // Count / 3 reads three items per record. Seven items give records 0 and 1, and the
            // seventh item is ignored.
            for( int i = 0; i < loadJson.items.Count / 3; ++i )
            {
               string minKey = "min" + i;
               string secKey = "sec" + i;
               string millKey = "milli" + i;

               // Convert.ToInt32 turns a null lookup into 0, so a missing key reads as zero. Text
               // that is not a number throws FormatException.
               int minValue = System.Convert.ToInt32( GetJsonValue( loadJson, minKey ) );
               int secValue = System.Convert.ToInt32( GetJsonValue( loadJson, secKey ) );
               int millValue = System.Convert.ToInt32( GetJsonValue( loadJson, millKey ) );

               // Result keys are the file's own names, such as "min0", "sec0" and "milli0", and
               // each index is visited once.
               timeRecord.Add( minKey, minValue );
               timeRecord.Add( secKey, secValue );
               timeRecord.Add( millKey, millValue );
            }
         }

         return (timeRecord);
      }

      /// <summary>
      /// Each setting is applied only when its key is present, so a file without a key leaves the
      /// current GlobalInstance value. When there is no file, the current values are written out as
      /// the first save.
      /// </summary>
      public void LoadPlayData()
      {
         string path = Application.persistentDataPath + "/playdata.sav";
      
         if( File.Exists( path ) == true )
         {
            var jsonString = File.ReadAllText( path );
            JsonSaveData loadJson = new JsonSaveData();
            loadJson = JsonUtility.FromJson<JsonSaveData>( jsonString );

            string cameraValue = GetJsonValue( loadJson, "playcamera" );
            if( cameraValue != null )
            {
               // Enum.Parse expects the name written by ToString in SavePlayData. An unknown name
               // throws ArgumentException.
               GlobalInstance.Instance.CurrentCamera = (CameraType)System.Enum.Parse( typeof( CameraType ), cameraValue );
            }

            cameraValue = GetJsonValue( loadJson, "landingtutorialskip" );
            if( cameraValue != null )
            {
               GlobalInstance.Instance.SkipLandingTutorial = bool.Parse( cameraValue );
            }

            cameraValue = GetJsonValue( loadJson, "landingscore" );
            if( cameraValue != null )
            {
               GlobalInstance.Instance.BestLandingScore = int.Parse( cameraValue );
            }
         }
         else
         {
            SavePlayData();
         }
      }

      public void SavePlayData()
      {
         JsonSaveData saveJson = new JsonSaveData();

         // Everything is stored as text: the enum name, "True" or "False", and the score in
         // decimal. LoadPlayData parses these back.
         saveJson.items.Add( new JsonSaveDataItem( "playcamera", GlobalInstance.Instance.CurrentCamera.ToString() ) );
         saveJson.items.Add( new JsonSaveDataItem( "landingtutorialskip", GlobalInstance.Instance.SkipLandingTutorial.ToString() ) );
         saveJson.items.Add( new JsonSaveDataItem( "landingscore", GlobalInstance.Instance.BestLandingScore.ToString() ) );

         var jsonString = JsonUtility.ToJson( saveJson );
         string path = Application.persistentDataPath + "/playdata.sav";

         File.WriteAllText( path, jsonString );
      }

      public void SaveWhiteCityRecordTime( int[] min, int[] sec, int[] milliSec, DroneType _droneType )
      {
         JsonSaveData saveJson = new JsonSaveData();

         // The three arrays are read at the same indices, so sec and milliSec need at least
         // min.Length elements. Record i becomes items 3i to 3i+2, which the loader reads back in
         // groups of three.
         for( int i = 0; i < min.Length; ++i )
         {
            string minKey = "min" + i;
            string secKey = "sec" + i;
            string millKey = "milli" + i;

            saveJson.items.Add( new JsonSaveDataItem( minKey, min[i].ToString() ) );
            saveJson.items.Add( new JsonSaveDataItem( secKey, sec[i].ToString() ) );
            saveJson.items.Add( new JsonSaveDataItem( millKey, milliSec[i].ToString() ) );
         }

         var jsonString = JsonUtility.ToJson( saveJson );
         string path = string.Empty;

         if( _droneType == DroneType.Lorvovan )
         {
            path = Application.persistentDataPath + "/whitecity_lorvovan.sav";
         }
         else if( _droneType == DroneType.LorvovanDrive )
         {
            path = Application.persistentDataPath + "/whitecity_lorvovanDrive.sav";
         }
         else
         {
            path = Application.persistentDataPath + "/whitecity_lightrone.sav";
         }

         // WriteAllText replaces the whole file, so the saved records are exactly the arrays
         // passed in.
         File.WriteAllText( path, jsonString );
      }
   }
}
