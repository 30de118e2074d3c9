/*
 * Runs a timed race scene and prepares its background music. During a race, Update counts a float
 * limit down and an elapsed total up, and draws each digit with green or white number sprites.
 * Per-course best times come from and go back to SaveData for the selected drone. For music,
 * CheckBGM scans the bgm folder for mp3 files and compares them with a saved four-line-per-entry
 * list. It converts new or changed files to 16-bit wav over several frames, then loads each wav as
 * an AudioClip into the global BGM list and finally hides the loading UI and raises
 * endLoadingAction. The timers advance only after InitScene clears isInitScene, PlayGame is set
 * and Play has given a limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Control;
using Etc;

namespace WhiteCity
{
	public class WhiteCityManager : SceneWithAsset
	{
		//Action
		public Action gameoverAction = null;
		/// <summary>
		/// Raised by EndLoading, or directly by CheckBGM when there is no mp3 to handle.
		/// </summary>
		public Action endLoadingAction = null;
        /// <summary>
        /// Raised at the start of each alert pulse, once per second shown during the last ten
        /// seconds.
        /// </summary>
        public Action timeAlertPlaySoundAction = null;

		//CarControl
		[Header("Controller")]
		[SerializeField]
		private string m_CarControlName;
		[SerializeField]
		private string m_FlightControlName;

		//Number
		[SerializeField]
		private Sprite[] m_GreenNumber;
		[SerializeField]
		private Sprite[] m_WhiteNumber;

		//UI
		[SerializeField]
		private GameObject m_LimitTimeUI;
		[SerializeField]
		private GameObject m_TotalTimeUI;
		[SerializeField]
		private GameObject m_BestTimeUI;
        [SerializeField]
        private GameObject m_SpeedUI;
        [SerializeField]
        private GameObject m_CandyUI;
        [SerializeField]
        private GameObject m_ButtonCamera;
        [SerializeField]
        private GameObject m_ButtonSubMenu;
        [SerializeField]
        private GameObject m_LoadingUI;

		[SerializeField]
		private Image m_LimitMinOne;
		[SerializeField]
		private Image m_LimitSecTen;
		[SerializeField]
		private Image m_LimitSecOne;
		[SerializeField]
		private Image m_LimitMilliHundred;
		[SerializeField]
		private Image m_LimitMilliTen;
		[SerializeField]
		private Image m_LimitMilliOne;
		[SerializeField]
		private Image m_TotalMinOne;
		[SerializeField]
		private Image m_TotalSecTen;
		[SerializeField]
		private Image m_TotalSecOne;
		[SerializeField]
		private Image m_TotalMilliHundred;
		[SerializeField]
		private Image m_TotalMilliTen;
		[SerializeField]
		private Image m_TotalMilliOne;
		[SerializeField]
		private Image m_BestMinOne;
		[SerializeField]
		private Image m_BestSecTen;
		[SerializeField]
		private Image m_BestSecOne;
		[SerializeField]
		private Image m_BestMilliHundred;
		[SerializeField]
		private Image m_BestMilliTen;
		[SerializeField]
		private Image m_BestMilliOne;

		[SerializeField]
		private Transform m_EffectTimeBody;
		[SerializeField]
		private Image m_EffectPlus;
		[SerializeField]
		private Image m_EffectSecTen;
		[SerializeField]
		private Image m_EffectSecOne;

        //Loding
        [SerializeField]
        private LoadingBar m_LoadingBar;
 
		/// <summary>
		/// Serves two roles: the number of course slots in the best-time arrays, and the number of
		/// keys per course (min, sec, milli) in LoadRecordData.
		/// </summary>
		const int courseLength = 3;

		/// <summary>
		/// Best times per course. All three at zero means no record yet, which CheckNewRecord
		/// treats as beatable.
		/// </summary>
		int[] saveBestTimeMin = new int[courseLength];
		int[] saveBestTimeSec = new int[courseLength];
		int[] saveBestTimeMilliSec = new int[courseLength];

		/// <summary>
		/// Minutes and seconds of the limit shown on screen, kept in step with checkLimitTime by
		/// whole-second ticks in Update.
		/// </summary>
		int limitTimeMin;
		int limitTimeSec;
		int totalTimeMin;
		int totalTimeSec;
		int totalTimeMilliSec;
		/// <summary>
		/// Whole seconds of the limit last shown. A drop of the truncated checkLimitTime below it
		/// moves the display on by one second.
		/// </summary>
		int lastCheckLimitTime;
		int bgmClipIndex = 0;
        /// <summary>
        /// Elapsed time not yet carried into totalTimeSec. Update subtracts one second at a time,
        /// so it usually stays below one.
        /// </summary>
        float checkTotalTime = 0f;
		/// <summary>
		/// Remaining limit in seconds. Play sets it, Update lowers it by frame time and AddTime
		/// raises it.
		/// </summary>
		float checkLimitTime = 0f;
		/// <summary>
		/// Time spent stopped after the limit ran out. PlayAgain adds it to the elapsed total.
		/// </summary>
		float checkAgainTime = 0f;

		bool isPlay = false;
		bool isCheckAgain = false;

        WhiteCityCarControl mCarControl;
        FlightController mFlightControl;

        /// <summary>
        /// bgmList mirrors the saved BGM list file. convertBgmList holds saved entries whose mp3
        /// size has changed.
        /// </summary>
        List<WavFile> bgmList = new List<WavFile>();
        List<WavFile> convertBgmList = new List<WavFile>();
        /// <summary>
        /// Extensions are matched by substring, so ".mp3" contains "mp3".
        /// </summary>
        string[] bgmWavType = new string[] { "ogg", "wav" };
        string bgmMp3Type = "mp3";

        public int TotalRaceTimeMin { get { return totalTimeMin; } }
		public int TotalRaceTimeSec { get { return totalTimeSec; } }
		public int TotalRaceTimeMilliSec { get { return totalTimeMilliSec; } }

        public bool IsPlay { get { return isPlay; } }

		void Awake()
		{
			// Needs an object named "Test Scene" that has a TestScene component. In test mode the
			// controller names lose "(Clone)" before LinkObject searches for them.
			TestScene ts = GameObject.Find("Test Scene").GetComponent<TestScene>();
			if (ts.m_Test)
			{
				ChangeObjectName();
			}

			LoadRecordData();
			StartCoroutine(WaitLoading(true));
		}

		void Update()
		{
			// Nothing runs until InitScene has cleared isInitScene and the global PlayGame flag is
			// set.
			if (isInitScene || !Global.GlobalInstance.Instance.PlayGame)
				return;

			if (!isPlay)
			{
				// After a timeout only the paused time grows. The race clock stays frozen until
				// PlayAgain.
				if (isCheckAgain)
				{
					checkAgainTime += Time.deltaTime;
				}

				return;
			}

			checkTotalTime += Time.deltaTime;
			checkLimitTime -= Time.deltaTime;
			int intCheckLimitTime = (int)checkLimitTime;

			// Timeout: StopRace(false) clears isPlay but leaves PlayGame set. On later frames
			// Update therefore reaches the branch that counts checkAgainTime.
			if (checkLimitTime <= 0f)
			{
				isCheckAgain = true;
				limitTimeSec = 0;
				checkLimitTime = 0f;
				checkAgainTime = 0f;
				StopRace(false);

				if (gameoverAction != null)
				{
					gameoverAction();
				}
			}
			else
			{
				// Only one second moves per frame. Example: Play(60) shows 1:00; at 59.98 left the
				// truncated 59 is below 60, so seconds go to -1 and wrap to 0:59.
				if (intCheckLimitTime < lastCheckLimitTime)
				{
					limitTimeSec--;
					lastCheckLimitTime--;

					if (limitTimeSec < 0)
					{
						limitTimeMin--;
						limitTimeSec = 59;
						SetNumGreenSprite(m_LimitMinOne, limitTimeMin);
					}

					SetNumGreenSprite(m_LimitSecTen, limitTimeSec / 10);
					SetNumGreenSprite(m_LimitSecOne, limitTimeSec % 10);

					// Each whole-second tick under ten seconds starts its own pulse. A pulse lasts
					// about ten frames, so pulses seldom overlap.
					if(checkLimitTime < 10)
                    {
						StartCoroutine(ProccesAlertTime());
                    }
				}
			}

			// Carries whole seconds into the total. The minute sprite changes only when 60 seconds
			// roll over, and SetNumWhiteSprite ignores minutes above 9.
			if (checkTotalTime >= 1f)
			{
				totalTimeSec++;
				checkTotalTime -= 1f;

				if (totalTimeSec >= 60)
				{
					totalTimeMin++;
					totalTimeSec = 0;
					SetNumWhiteSprite(m_TotalMinOne, totalTimeMin);
				}

				SetNumWhiteSprite(m_TotalSecTen, totalTimeSec / 10);
				SetNumWhiteSprite(m_TotalSecOne, totalTimeSec % 10);
			}

			// Exactly zero only after the timeout branch above. All millisecond digits then show
			// 0, and totalTimeMilliSec keeps its last value.
			if (checkLimitTime == 0f)
			{
				SetNumGreenSprite(m_LimitMilliHundred, 0);
				SetNumGreenSprite(m_LimitMilliTen, 0);
				SetNumGreenSprite(m_LimitMilliOne, 0);
				SetNumWhiteSprite(m_TotalMilliHundred, 0);
				SetNumWhiteSprite(m_TotalMilliTen, 0);
				SetNumWhiteSprite(m_TotalMilliOne, 0);
			}
			else
			{
				int checkLimitTimeSec = (int)checkLimitTime;
				// Milliseconds are the truncated fraction. Example: 12.3456 gives 345, then digits
				// 3, 4 and 5.
				int checkLimitTimeMilliSec = (int)((checkLimitTime - checkLimitTimeSec) * 1000);

				int milliHundred = checkLimitTimeMilliSec / 100;
				int milliTen = checkLimitTimeMilliSec % 100 / 10;
				int milliOne = checkLimitTimeMilliSec % 10;

				SetNumGreenSprite(m_LimitMilliHundred, milliHundred);
				SetNumGreenSprite(m_LimitMilliTen, milliTen);
				SetNumGreenSprite(m_LimitMilliOne, milliOne);

				// The same split is reused for the total's sub-second part. totalTimeMilliSec
				// rebuilt from its digits equals that truncated value, 0 to 999.
				checkLimitTimeSec = (int)checkTotalTime;
				checkLimitTimeMilliSec = (int)((checkTotalTime - checkLimitTimeSec) * 1000);

				milliHundred = checkLimitTimeMilliSec / 100;
				milliTen = checkLimitTimeMilliSec % 100 / 10;
				milliOne = checkLimitTimeMilliSec % 10;

				totalTimeMilliSec = milliHundred * 100 + milliTen * 10 + milliOne;

				SetNumWhiteSprite(m_TotalMilliHundred, milliHundred);
				SetNumWhiteSprite(m_TotalMilliTen, milliTen);
				SetNumWhiteSprite(m_TotalMilliOne, milliOne);
			}
		}

		public void AddTime(int time)
		{
			// The limit and its whole-second marker rise together, so the next tick in Update
			// still lines up. Example: 8.4 left with marker 8, plus 5, gives 13.4, marker 13 and a
			// shown 0:13.
			checkLimitTime += time;
			lastCheckLimitTime += time;
			limitTimeMin = (int)(checkLimitTime / 60f);
			limitTimeSec = (int)(checkLimitTime % 60f);

			SetNumGreenSprite(m_LimitMinOne, limitTimeMin);
			SetNumGreenSprite(m_LimitSecTen, limitTimeSec / 10);
			SetNumGreenSprite(m_LimitSecOne, limitTimeSec % 10);

			// The pop-up shows time as two digits. A tens digit above 9 is ignored and leaves the
			// old sprite.
			SetNumGreenSprite(m_EffectSecTen, time / 10);
			SetNumGreenSprite(m_EffectSecOne, time % 10);

            StartCoroutine(ProcessEffectAddTime());
		}

        protected override void ChangeObjectName()
		{
			// The stripped names are what LinkObject passes to GameObject.Find.
			m_CarControlName = m_CarControlName.Replace("(Clone)", string.Empty);
            m_FlightControlName = m_FlightControlName.Replace("(Clone)", string.Empty);
		}

		public void CheckBGM()
		{
            // BgmPah is scanned for source files. WavPah receives converted wavs and is created
            // the first time no saved list exists.
            DirectoryInfo baseDir = new DirectoryInfo(Global.GlobalInstance.Instance.BgmPah);
            FileInfo[] files = baseDir.GetFiles();
            bool isSaveFile = false;
            StringBuilder sb = new StringBuilder();

            if (File.Exists(Global.GlobalInstance.Instance.SaveBgmPath))
            {
                isSaveFile = LoadBGMList();
            }
            else
            {
                DirectoryInfo diCreate = new DirectoryInfo(Global.GlobalInstance.Instance.WavPah);
                diCreate.Create();
            }

            List<WavFile> curConvertList = new List<WavFile>();

            for (int i = 0; i < files.Length; i++)
            {
                string extension = Path.GetExtension(files[i].FullName);

                // The check is case-sensitive and looks anywhere in the extension, so ".MP3" is
                // not picked up.
                if (ValidMp3Type(extension))
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(Global.GlobalInstance.Instance.WavPah);
                    sb.Append("/");

                    WavFile wavFile = new WavFile();
                    // The wav name is built from the mp3 file name, after the last path
                    // separator.
                    string replaceName = files[i].FullName.Replace(".mp3", ".wav");
                    // Replace changes every ".mp3" in the full path. Only the text after the last
                    // separator is kept, so only the file name matters. Example: "song.mp3" gives
                    // name "song" and wavPath WavPah + "/song.wav".
                    int index = replaceName.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                    string nameWithExtension = replaceName.Substring(index);
                    sb.Append(nameWithExtension);
                    wavFile.name = nameWithExtension.Replace(".wav", string.Empty);
                    wavFile.mp3Path = files[i].FullName;
                    wavFile.wavPath = sb.ToString();
                    // The mp3's byte length is stored, and later compared against the saved size
                    // to detect a changed file.
                    wavFile.size = files[i].Length;
                    curConvertList.Add(wavFile);
                }
            }

            if (curConvertList.Count != 0)
            {
                // With a saved list, only mp3s whose name is already listed and whose size differs
                // are reconverted. Otherwise the saved wavs are loaded as they are.
                if (isSaveFile)
                {
                    ValidBgmFile(curConvertList);

                    if (convertBgmList.Count > 0)
                    {
                        StartCoroutine(ConvertMp3ToWav(convertBgmList, false));
                    }
                    else
                    {
                        StartCoroutine(LoadWavFile());
                    }
                }
                else
                {
                    // Without a saved list, every mp3 is converted and the converted list becomes
                    // the new saved list.
                    StartCoroutine(ConvertMp3ToWav(curConvertList, true));
                }
            }
            else
            {
                // With no mp3 left, wavs and the saved list made earlier are removed, and loading
                // ends at once without any clip.
                if (isSaveFile)
                {
                    DeleteAllWavFile();
                }

                DisableLoading();

                if (endLoadingAction != null)
                {
                    endLoadingAction();
                }
            }
        }

        IEnumerator LoadWavFile()
        {
            for (int i = 0; i < bgmList.Count; i++)
            {
                WWW www = new WWW("file://" + bgmList[i].wavPath);
                AudioClip audioClip = www.GetAudioClip();

                while (audioClip.loadState != AudioDataLoadState.Loaded)
                {
                    yield return null;
                }

                // The clip is fetched again with the non-3D flag. Its name keeps the mp3
                // extension, for example "song.mp3".
                audioClip = www.GetAudioClip(false);
                string[] splitArray = bgmList[i].mp3Path.Split(new char[] { Path.DirectorySeparatorChar });
                // The clip is named after the mp3 file name, split on the path separator.
                audioClip.name = splitArray[splitArray.Length - 1];
                Global.GlobalInstance.Instance.BGMClip.Add(audioClip);
                www.Dispose();
                www = null;
                // One second between files and two seconds before EndLoading. Three files take at
                // least five seconds.
                yield return new WaitForSeconds(1.0f);
            }

            // Invoke finds EndLoading by its string name, so renaming that method stops loading
            // from ending.
            Invoke("EndLoading", 2f);
        }

        bool LoadBGMList()
        {
            try
            {
                if(File.Exists(Global.GlobalInstance.Instance.SaveBgmPath))
                {
                    // Each entry uses four lines in the order SaveBGMList writes: name, size, mp3
                    // path, wav path.
                    string[] readLine = File.ReadAllLines(Global.GlobalInstance.Instance.SaveBgmPath, Encoding.UTF8);

                    for(int i = 0; i < readLine.Length; i += 4)
                    {
                        WavFile file = new WavFile();
                        file.name = readLine[i];
                        file.size = Convert.ToInt64(readLine[i + 1]);
                        file.mp3Path = readLine[i + 2];
                        file.wavPath = readLine[i + 3];

                        bgmList.Add(file);
                    }
                }

                // A missing file still returns true. Any read or parse error returns false;
                // entries read before the error stay in bgmList.
                return true;
            }
            catch
            {
            }

            return false;
        }

        void LoadRecordData()
        {
			Dictionary<string, int> curData = Global.SaveData.Instance.LoadWhiteCityRecordTime(Global.GlobalInstance.Instance.SelectDrone);
			// Keys come as min0, sec0, milli0 and so on; nine entries give three courses. Each
			// index up to the count must have all three keys, or the lookup throws.
			int courseCount = curData.Count / courseLength;

			for (int i = 0; i < courseCount; i++)
			{
				string minName = "min" + i.ToString();
				string secName = "sec" + i.ToString();
				string milliName = "milli" + i.ToString();

				saveBestTimeMin[i] = curData[minName];
				saveBestTimeSec[i] = curData[secName];
				saveBestTimeMilliSec[i] = curData[milliName];
			}
		}

        /// <summary>
        /// Writes each listed mp3 as a wav at its wavPath, one file a frame, records the list and
        /// goes on to load the wavs. A file that does not decode gets no wav and is not listed.
        /// </summary>
        IEnumerator ConvertMp3ToWav(List<WavFile> wavList, bool isCreate)
        {
            for (int i = 0; i < wavList.Count; i++)
            {
                try
                {
                    WriteWavFile(wavList[i].mp3Path, wavList[i].wavPath);
                }
                catch (Exception _e)
                {
                    Debug.Log("BGM skipped, " + wavList[i].mp3Path + ": " + _e.Message);
                    File.Delete(wavList[i].wavPath);
                    string name = wavList[i].name;
                    bgmList.RemoveAll(x => x.name.Equals(name));
                    // Stepping i back after RemoveAt keeps the next entry from being skipped.
                    wavList.RemoveAt(i--);
                }
                // One file per frame keeps the loading screen responsive between conversions.
                yield return null;
            }

            // A new list holds every converted file; otherwise the saved entries take the new
            // sizes.
            if (isCreate)
            {
                // The passed list itself becomes bgmList, so any entries that failed are already
                // gone from it.
                bgmList = wavList;
            }
            else
            {
                for (int i = 0; i < wavList.Count; i++)
                {
                    // The names come from ValidBgmFile matches against bgmList. Failed ones were
                    // removed from both lists, so Find has an entry for each.
                    bgmList.Find(x => x.name.Equals(wavList[i].name)).size = wavList[i].size;
                }
            }

            // Saving happens before the wavs load, so the next run compares against the new sizes.
            SaveBGMList();
            StartCoroutine(LoadWavFile());
        }

        /// <summary>
        /// Decodes the mp3 and writes it as a 16-bit PCM wav.
        /// </summary>
        void WriteWavFile(string mp3Path, string wavPath)
        {
            using (NLayer.MpegFile mp3 = new NLayer.MpegFile(mp3Path))
            using (BinaryWriter writer = new BinaryWriter(File.Create(wavPath)))
            {
                // The RIFF and data sizes are filled in once the samples are written.
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // Placeholder at offset 4 for the RIFF size. Byte arrays go out raw, with no
                // length prefix, so the header is exactly 44 bytes.
                writer.Write(0);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // PCM fmt chunk of 16 bytes, format 1. Byte rate is rate times channels times 2;
                // for example 44100 Hz stereo gives 176400.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)mp3.Channels);
                writer.Write(mp3.SampleRate);
                writer.Write(mp3.SampleRate * mp3.Channels * 2);
                writer.Write((short)(mp3.Channels * 2));
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                // Placeholder at offset 40 for the data size.
                writer.Write(0);

                float[] samples = new float[4096];
                int count;

                while ((count = mp3.ReadSamples(samples, 0, samples.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Interleaved float samples are clamped to [-1, 1] and scaled to 16 bits;
                        // 0.5 becomes 16383.
                        writer.Write((short)(Mathf.Clamp(samples[i], -1f, 1f) * short.MaxValue));
                    }
                }

                // Data size is the file length past the 44-byte header. The RIFF size is that plus
                // 36, which is the file length minus 8.
                int dataSize = (int)writer.BaseStream.Length - 44;
                writer.Seek(4, SeekOrigin.Begin);
                writer.Write(36 + dataSize);
                writer.Seek(40, SeekOrigin.Begin);
                writer.Write(dataSize);
            }
        }

        void EndLoading()
        {
            DisableLoading();

            if (endLoadingAction != null)
            {
                endLoadingAction();
            }
        }

		void DeleteAllWavFile()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Global.GlobalInstance.Instance.WavPah);
                FileInfo[] fis = di.GetFiles();
                int length = fis.Length;

                // Every file in WavPah is deleted, not only wavs. An exception stops the rest,
                // including removal of the saved list, and is only logged.
                for (int i = 0; i < length; i++)
                {
                    if (fis[i].Exists)
                    {
                        fis[i].Delete();
                    }
                }

                FileInfo fi = new FileInfo(Global.GlobalInstance.Instance.SaveBgmPath);

                if(fi.Exists)
                {
                    fi.Delete();
                }
            }
            catch
            {
                Debug.Log("10.DeleteAllWavFile");
            }
        }

        void DeleteWavFile(string fileName)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Global.GlobalInstance.Instance.WavPah);
                FileInfo[] fis = di.GetFiles();
                int length = fis.Length;

                for (int i = 0; i < length; i++)
                {
                    Debug.Log("[" + i + "]: " + fis[i].FullName + ",  size: " + fis[i].Length);

                    // The match must be the exact full path. Only the first match is deleted, and
                    // errors are ignored.
                    if (fis[i].Exists && fis[i].FullName.Equals(fileName))
                    {
                        fis[i].Delete();
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        public bool CheckNewRecord(int courseNum)
        {
			// A best time of all zeros counts as no record, so any finish is new.
			if (saveBestTimeMin[courseNum] == 0 && saveBestTimeSec[courseNum] == 0 && saveBestTimeMilliSec[courseNum] == 0)
				return true;
			// Compares minutes, then seconds, then milliseconds. A tie counts as a new record.
			// Example: best 1:05.200 against 1:05.150 gives true, against 1:05.300 gives false.
			if (totalTimeMin > saveBestTimeMin[courseNum])
				return false;
			else if (totalTimeMin == saveBestTimeMin[courseNum] && totalTimeSec > saveBestTimeSec[courseNum])
				return false;
			else if (totalTimeMin == saveBestTimeMin[courseNum] && totalTimeSec == saveBestTimeSec[courseNum] && totalTimeMilliSec > saveBestTimeMilliSec[courseNum])
				return false;

			return true;
		}

		public void DisableLoading()
		{
			m_LoadingUI.SetActive(false);
		}

		public void EnableLoading()
		{
			m_LoadingUI.SetActive(true);
		}

		public void EnableUI()
		{
			m_LimitTimeUI.SetActive(true);
			m_TotalTimeUI.SetActive(true);
			m_BestTimeUI.SetActive(true);
            m_SpeedUI.SetActive(true);
            m_CandyUI.SetActive(true);
            m_ButtonCamera.SetActive(true);
            m_ButtonSubMenu.SetActive(true);
		}

		protected override void InitScene()
		{
			// Clearing the flag is what lets Update start counting.
			isInitScene = false;
		}

		protected override void LinkObject()
        {
            // Both controllers must exist under the configured names, or GetComponent on a null
            // result throws.
            mCarControl = GameObject.Find(m_CarControlName).GetComponent<WhiteCityCarControl>();
            mFlightControl = GameObject.Find(m_FlightControlName).GetComponent<FlightController>();

			// Raises the shared count of linked objects by one.
			Global.GlobalInstance.Instance.CurrentLinkObjectCount += 1;
		}

        bool ValidWavType(string extension)
        {
            for (int i = 0; i < bgmWavType.Length; i++)
            {
                if (extension.IndexOf(bgmWavType[i]) > -1)
                    return true;
            }

            return false;
        }

        bool ValidMp3Type(string extension)
        {
            if (extension.IndexOf(bgmMp3Type) > -1)
                return true;

            return false;
        }

        void ValidBgmFile(List<WavFile> wavList)
        {
            for (int i = 0; i < wavList.Count; i++)
            {
                for (int j = 0; j < bgmList.Count; j++)
                {
                    // Stops at the first saved entry with the same name. Listed names whose size
                    // is unchanged and names not in the saved list are left out.
                    if (wavList[i].name.Equals(bgmList[j].name) && wavList[i].size != bgmList[j].size)
                    {
                        convertBgmList.Add(wavList[i]);
                        break;
                    }
                }
            }
        }

		void OnTriggerPart(string[] other)
		{
			// In any mode other than flight the trigger is dropped.
			if (Global.GlobalInstance.Instance.CurrentGameMode == Global.GameMode.Game_Flight)
			{
                mFlightControl.OnTriggerPart(other);
			}
		}

		public void Play(int time)
		{
			Global.GlobalInstance.Instance.PlayGame = true;
			isPlay = true;
			isCheckAgain = false;

			// time is whole seconds. Example: 95 shows 1:35, with the minute digit set to 1 and
			// seconds to 3 and 5. A limit of 600 or more leaves the minute sprite unchanged.
			checkLimitTime = time;
			lastCheckLimitTime = time;
			checkTotalTime = 0f;
			totalTimeMin = 0;
			totalTimeSec = 0;
			totalTimeMilliSec = 0;
			limitTimeMin = time / 60;
			limitTimeSec = time % 60;
			SetNumGreenSprite(m_LimitMinOne, limitTimeMin);
			SetNumGreenSprite(m_LimitSecTen, limitTimeSec / 10);
			SetNumGreenSprite(m_LimitSecOne, limitTimeSec % 10);

			SetNumGreenSprite(m_LimitMilliHundred, 0);
			SetNumGreenSprite(m_LimitMilliTen, 0);
			SetNumGreenSprite(m_LimitMilliOne, 0);
			SetNumWhiteSprite(m_TotalMinOne, 0);
			SetNumWhiteSprite(m_TotalSecTen, 0);
			SetNumWhiteSprite(m_TotalSecOne, 0);
			SetNumWhiteSprite(m_TotalMilliHundred, 0);
			SetNumWhiteSprite(m_TotalMilliTen, 0);
			SetNumWhiteSprite(m_TotalMilliOne, 0);
		}

		public void PlayAgain()
		{
			isPlay = true;
			isCheckAgain = false;
			// The pause counts toward elapsed time. Unless AddTime raised the limit first, the
			// next Update finds it at or below zero and ends the race again.
			checkTotalTime += checkAgainTime;
			checkAgainTime = 0f;
		}

		public void SaveRecord(int courseNum)
		{
			// Writes the current total whatever the previous best was; deciding whether it
			// improved is left to CheckNewRecord.
			saveBestTimeMin[courseNum] = totalTimeMin;
			saveBestTimeSec[courseNum] = totalTimeSec;
			saveBestTimeMilliSec[courseNum] = totalTimeMilliSec;

			Global.SaveData.Instance.SaveWhiteCityRecordTime(saveBestTimeMin, saveBestTimeSec, saveBestTimeMilliSec, Global.GlobalInstance.Instance.SelectDrone);
        }

        public void SaveBGMList()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Same four-lines-per-entry layout that LoadBGMList reads back. A write error is
                // only logged.
                for(int i = 0; i < bgmList.Count; i++)
                {
                    sb.AppendLine(bgmList[i].name);
                    sb.AppendLine(bgmList[i].size.ToString());
                    sb.AppendLine(bgmList[i].mp3Path);
                    sb.AppendLine(bgmList[i].wavPath);
                }

                File.WriteAllText(Global.GlobalInstance.Instance.SaveBgmPath, sb.ToString());
            }
            catch(Exception ex)
            {
                Debug.Log("5.Save ex: " + ex.Message);
            }
        }

        IEnumerator ProccesAlertTime()
		{
			bool isEnd = false;
			Transform imgTr = m_LimitSecOne.transform;
			var scale = new Vector3(1.5f, 1.5f, 1.5f);
			var color = new Color(1f, 1f, 1f, 1f);

            if(timeAlertPlaySoundAction != null)
            {
                timeAlertPlaySoundAction();
            }

			// The seconds digit grows 0.3 per frame from 1.5 while alpha drops 0.1. After about
			// ten frames alpha returns to 1 and scale to 1.5.
			while (!isEnd)
			{
				if (color.a <= 0f)
				{
					isEnd = true;

					color.a = 1f;
					scale.x = 1.5f;
					scale.y = 1.5f;
				}
				else
				{
					scale.x += 0.3f;
					scale.y += 0.3f;
					color.a -= 0.1f;
				}

				imgTr.localScale = scale;
				m_LimitSecOne.color = color;
				yield return null;
			}
		}

		IEnumerator ProcessEffectAddTime()
		{
			bool isEnd = false;
			int step = 0;
            Color color = new Color(1f, 1f, 1f, 1f);
            Vector3 vec = new Vector3(1050f, 0f, 0f);

            m_EffectTimeBody.gameObject.SetActive(true);
            m_EffectTimeBody.localPosition = vec;

			while (!isEnd)
			{
                // Steps follow fixed updates. The body slides left 100 per step from x 1050 and
                // reaches 0 on the eleventh step. It then rises 1 and fades 0.005 per step, which
                // takes about 200 steps. At the end it is reset and hidden.
                yield return new WaitForFixedUpdate();

                if (step == 0)
				{
					vec.x -= 100f;
                    
                    if (vec.x <= 0f)
					{
						step = 1;
						vec.x = 0f;
                    }

                    m_EffectTimeBody.localPosition = vec;
				}
                else if(step == 1)
				{
					vec.y += 1f;
					color.a -= 0.005f;
                    
                    if (color.a <= 0f)
					{
						isEnd = true;
						color.a = 0f;
                    }
                    m_EffectPlus.color = color;
                    m_EffectSecTen.color = color;
                    m_EffectSecOne.color = color;
                    m_EffectTimeBody.localPosition = vec;
				}
            }

            color.a = 1f;
            m_EffectPlus.color = color;
            m_EffectSecTen.color = color;
            m_EffectSecOne.color = color;
            vec.x = 1050f;
            vec.y = 0f;
            m_EffectTimeBody.localPosition = vec;
			m_EffectTimeBody.gameObject.SetActive(false);
        }

		public void SetBestTime(int courseNum)
		{
			SetNumWhiteSprite(m_BestMinOne, saveBestTimeMin[courseNum]);
			SetNumWhiteSprite(m_BestSecTen, saveBestTimeSec[courseNum] / 10);
			SetNumWhiteSprite(m_BestSecOne, saveBestTimeSec[courseNum] % 10);

			// Splits 0 to 999 into three digits; 345 gives 3, 4 and 5.
			int milliSec = saveBestTimeMilliSec[courseNum] % 100;
			SetNumWhiteSprite(m_BestMilliHundred, saveBestTimeMilliSec[courseNum] / 100);
			SetNumWhiteSprite(m_BestMilliTen, (milliSec) / 10);
			SetNumWhiteSprite(m_BestMilliOne, milliSec % 10);
		}

		void SetNumGreenSprite(Image img, int num)
		{
			// Values outside 0 to 9 leave the sprite unchanged. Both sprite arrays need ten
			// entries indexed by digit.
			if (num < 0 || num > 9)
				return;

			img.sprite = m_GreenNumber[num];
		}

		void SetNumWhiteSprite(Image img, int num)
		{
			if (num < 0 || num > 9)
				return;

			img.sprite = m_WhiteNumber[num];
		}

		public void StopRace(bool isStop)
		{
			// isPlay takes the argument. False freezes the timers and keeps PlayGame set; true
			// keeps isPlay true and clears PlayGame, which stops Update at its first check.
			isPlay = isStop;

			if (isStop)
			{
				Global.GlobalInstance.Instance.PlayGame = false;
			}
		}
	}

    public class WavFile
    {
        public string name;
        public string mp3Path;
        public string wavPath;
        /// <summary>
        /// Byte length of the source mp3, compared against the current file to decide whether to
        /// reconvert.
        /// </summary>
        public long size;
    }
}
