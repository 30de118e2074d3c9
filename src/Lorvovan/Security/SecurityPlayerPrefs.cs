/*
 * Keeps two groups of game settings in masked wrapper objects and persists each group as an
 * AES-encrypted text file under Application.persistentDataPath, one decimal value per line.
 * Callers reach the single component through Instance, which finds or creates it, runs Init to
 * fill both groups with defaults and keeps it across scene loads. A Load call replaces the
 * in-memory values only when its file exists, reading lines in exactly the order the matching Save
 * wrote them. A Save call serializes the current values, encrypts them and overwrites the file.
 * The tutorial pair opens streams but reads and writes no values.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;


namespace Lorvovan.Security
{
    public class SecurityPlayerPrefs : MonoBehaviour
    {
        /// <summary>
        /// Serializes the check-and-create sequence in Instance.
        /// </summary>
        private static object mLock = new object();
        private static SecurityPlayerPrefs mInstance;
        /// <summary>
        /// Data folder, kept in a masked string; every file name below is joined to it.
        /// </summary>
        private SecurityString mPath;

        public PlayerPrefsGame saveGame;
        public PlayerPrefsEtc saveEtc;

        /// <summary>
        /// File names relative to mPath; each group has its own file, so one group can be saved or
        /// loaded without touching the others.
        /// </summary>
        private string saveNameGame = "sdata_1.dat";
        private string saveNameTutorial = "sdata_2.dat";
        private string saveNameEtc = "sdata_3.dat";

        /// <summary>
        /// Per-drone stats and two settings, each wrapped so the live value is masked in memory;
        /// the constructor's values are the defaults that stay in effect when no save file exists.
        /// </summary>
        public class PlayerPrefsGame
        {
            public SecurityByte droneType;

            //음성 체크 안함이 true : 0, 썼을 때 false : 1 기본 값
            public SecurityInt32 voiceCheckCommand;

            public SecurityUInt32 tigerAttack;
            public SecurityUInt32 tigerDefense;
            public SecurityUInt32 tigerTP;
            public SecurityUInt32 tigerHP;

            public SecurityUInt32 rhinoAttack;
            public SecurityUInt32 rhinoDefense;
            public SecurityUInt32 rhinoTP;
            public SecurityUInt32 rhinoHP;

            public SecurityUInt32 wolfAttack;
            public SecurityUInt32 wolfDefense;
            public SecurityUInt32 wolfTP;
            public SecurityUInt32 wolfHP;

            public PlayerPrefsGame()
            {
                this.droneType = new SecurityByte(0);

                this.voiceCheckCommand = new SecurityInt32(1);

                // Defaults: tiger starts with the higher attack, rhino with the higher defense,
                // wolf with twice the TP, and all three share 300 HP.
                this.tigerAttack = new SecurityUInt32(100);
                this.tigerDefense = new SecurityUInt32(50);
                this.tigerTP = new SecurityUInt32(500);
                this.tigerHP = new SecurityUInt32(300);

                this.rhinoAttack = new SecurityUInt32(75);
                this.rhinoDefense = new SecurityUInt32(100);
                this.rhinoTP = new SecurityUInt32(500);
                this.rhinoHP = new SecurityUInt32(300);

                this.wolfAttack = new SecurityUInt32(75);
                this.wolfDefense = new SecurityUInt32(50);
                this.wolfTP = new SecurityUInt32(1000);
                this.wolfHP = new SecurityUInt32(300);

            }
        }

        /// <summary>
        /// Eleven integer slots, all defaulting to 0; SaveEtc's comments give the meaning of each
        /// slot.
        /// </summary>
        public class PlayerPrefsEtc
        {
            public SecurityInt32 changeControlAlarm;
            public SecurityInt32 etcOne;
            public SecurityInt32 etcTwo;
            public SecurityInt32 etcThree;
            public SecurityInt32 etcFour;
            public SecurityInt32 etcFive;
            public SecurityInt32 etcSix;
            public SecurityInt32 etcSeven;
            public SecurityInt32 etcEight;
            public SecurityInt32 etcNine;
            public SecurityInt32 etcTen;

            public PlayerPrefsEtc()
            {
                this.changeControlAlarm = new SecurityInt32(0);
                this.etcOne = new SecurityInt32(0);
                this.etcTwo = new SecurityInt32(0);
                this.etcThree = new SecurityInt32(0);
                this.etcFour = new SecurityInt32(0);
                this.etcFive = new SecurityInt32(0);
                this.etcSix = new SecurityInt32(0);
                this.etcSeven = new SecurityInt32(0);
                this.etcEight = new SecurityInt32(0);
                this.etcNine = new SecurityInt32(0);
                this.etcTen = new SecurityInt32(0);
            }
        }

        /// <summary>
        /// Returns the one component, creating it on first use: an existing SecurityPlayerPrefs in
        /// the loaded scenes is preferred, otherwise a new GameObject is made to host one.
        /// </summary>
        public static SecurityPlayerPrefs Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        // 가장 먼저 씬 스테이지에서 실행된다면 if model.
                        mInstance = FindObjectOfType(typeof(SecurityPlayerPrefs)) as SecurityPlayerPrefs;
                        if (mInstance == null)
                        {
                            // 가장 먼저 실행되는게 아니라면 Manager object가 없음으로 새로 생성.
                            GameObject go = new GameObject("SecurityPlayerPrefs");
                            mInstance = go.AddComponent<SecurityPlayerPrefs>();
                        }

                        // Runs when Instance itself had to find or create the component, so a
                        // found component also gets fresh default groups.
                        mInstance.Init();
                    }

                    return mInstance;
                }
            }
        }

        /// <summary>
        /// Registers the first component to wake up; a later one leaves mInstance unchanged and
        /// does not run Init.
        /// </summary>
        private void Awake()
        {
            if (mInstance == null)
            {
                Init();
                mInstance = this;
            }
        }

        /// <summary>
        /// Builds new default groups, so calling it after a Load discards the loaded values;
        /// DontDestroyOnLoad keeps the component and its data alive when scenes change.
        /// </summary>
        private void Init()
        {
            this.saveGame = new PlayerPrefsGame();
            this.saveEtc = new PlayerPrefsEtc();

            mPath = new SecurityString(Application.persistentDataPath);

            // Skips Unity's OnGUI layout pass for this component.
            useGUILayout = false;
            DontDestroyOnLoad(gameObject);
        }

        // if exist return true.
        public bool IsExist(string path)
        {
            // Unlike the other checks, the path is used as given and not joined to the data
            // folder.
            bool ret = false;
            ret = File.Exists(path);
            return ret;
        }//

        // if exist return true.
        public bool IsExistEtc()
        {
            bool ret = false;
            ret = File.Exists(Path.Combine(mPath.Value, saveNameEtc));
            return ret;
        }//

        // if exist return true.
        public bool IsExistGame()
        {
            bool ret = false;
            ret = File.Exists(Path.Combine(mPath.Value, saveNameGame));
            return ret;
        }//

        // if exist return true.
        public bool IsExistTutorial()
        {
            bool ret = false;
            ret = File.Exists(Path.Combine(mPath.Value, saveNameTutorial));
            return ret;
        }//

        /// <summary>
        /// Decrypts the etc file and assigns its eleven lines, in the order SaveEtc writes them, to
        /// the saveEtc slots; with no file the current values stay.
        /// </summary>
        public void LoadEtc()
        {
            if (false == this.IsExistEtc())
            {
                Debug.Log("2.LoadEtc");
                return;
            }

            // The IV must be 16 bytes, the block size, and the key 32 bytes, selecting AES-256;
            // the UTF8 length of these literals sets both, and all six Load and Save methods must
            // use the same pair or the files cannot be read back.
            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            byte[] bytes = LoadFile(saveNameEtc);
            if (null == bytes)
            {
                Debug.Log("3.LoadEtc bytes is null");
                return;
            }

            // Rijndael.Create defaults to a 128-bit block, CBC mode and PKCS7 padding, which match
            // the encryptor built the same way in the Save methods.
            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream decryptStream = new MemoryStream(bytes))
                {
                    using (CryptoStream transfrom = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader sr = new StreamReader(transfrom))
                        {
                            // Convert.ToInt32 turns a null from ReadLine, as from a file with
                            // fewer lines, into 0, while non-numeric text throws FormatException.
                            this.saveEtc.changeControlAlarm.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcOne.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcTwo.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcThree.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcFour.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcFive.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcSix.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcSeven.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcEight.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcNine.Value = Convert.ToInt32(sr.ReadLine());
                            this.saveEtc.etcTen.Value = Convert.ToInt32(sr.ReadLine());
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reads the whole file in one call into an array sized by its length; FileMode.Open throws
        /// if the file is missing, so callers check existence first, and FileShare.None blocks
        /// other opens during the read.
        /// </summary>
        private byte[] LoadFile(string path)
        {
            FileStream fileStream = new FileStream(Path.Combine(mPath.Value, path), FileMode.Open, FileAccess.Read, FileShare.None);
            byte[] data = new byte[fileStream.Length];

            fileStream.Read(data, 0, (int)fileStream.Length);
            fileStream.Close();

            return data;
        }//

        /// <summary>
        /// Decrypts the game file into saveGame; the line order here must match SaveGame exactly,
        /// since the position of a line is its only label.
        /// </summary>
        public void LoadGame()
        {
            if (false == this.IsExistGame())
            {
                Debug.Log("2.LoadGame");
                return;
            }

            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            byte[] bytes = LoadFile(saveNameGame);

            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream decryptStream = new MemoryStream(bytes))
                {
                    using (CryptoStream transfrom = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader sr = new StreamReader(transfrom))
                        {
                            // Written by SaveGame as an int in decimal text; Convert.ToByte throws
                            // OverflowException for values above 255.
                            this.saveGame.droneType.Value = Convert.ToByte(sr.ReadLine());

                            this.saveGame.voiceCheckCommand.Value = Convert.ToInt32(sr.ReadLine());

                            // Each stat parses with Convert.ToUInt32, so a negative number throws
                            // OverflowException and a missing line gives 0.
                            this.saveGame.tigerAttack.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.tigerDefense.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.tigerTP.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.tigerHP.Value = Convert.ToUInt32(sr.ReadLine());

                            this.saveGame.rhinoAttack.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.rhinoDefense.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.rhinoTP.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.rhinoHP.Value = Convert.ToUInt32(sr.ReadLine());

                            this.saveGame.wolfAttack.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.wolfDefense.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.wolfTP.Value = Convert.ToUInt32(sr.ReadLine());
                            this.saveGame.wolfHP.Value = Convert.ToUInt32(sr.ReadLine());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks for and decrypts the tutorial file but reads no lines from it, so no field
        /// changes.
        /// </summary>
        public void LoadTutorial()
        {
            if (false == this.IsExistTutorial()) return;//초기화 상태 유지를 위해

            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            byte[] bytes = LoadFile(saveNameTutorial);

            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream decryptStream = new MemoryStream(bytes))
                {
                    using (CryptoStream transfrom = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader sr = new StreamReader(transfrom))
                        {
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes the eleven saveEtc values as decimal lines in the order LoadEtc reads them,
        /// encrypts the text and replaces the etc file.
        /// </summary>
        public void SaveEtc()
        {
            byte[] encrypted;

            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                // The plaintext goes through StreamWriter into CryptoStream and ends as ciphertext
                // in this in-memory buffer, so nothing reaches disk until SaveFile.
                using (MemoryStream encryptStream = new MemoryStream())
                {
                    using (CryptoStream transfrom = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(transfrom))
                        {
                            sw.WriteLine(this.saveEtc.changeControlAlarm.Value);

                            // etcOne is firstPlay
                            sw.WriteLine(this.saveEtc.etcOne.Value);

                            // etcTwo if 0 Tiger unlock, if 1 Rhino unlock, if 2 Wolf unlock
                            sw.WriteLine(this.saveEtc.etcTwo.Value);

                            // etcThree is input UserInfo?
                            sw.WriteLine(this.saveEtc.etcThree.Value);

                            // etcFour is input State1?
                            sw.WriteLine(this.saveEtc.etcFour.Value);

                            // etcFive is input State2?
                            sw.WriteLine(this.saveEtc.etcFive.Value);

                            // etcSix is input State3?
                            sw.WriteLine(this.saveEtc.etcSix.Value);

                            // etcSeven if Tiger play 
                            sw.WriteLine(this.saveEtc.etcSeven.Value);

                            // etcEight if Rhino play 
                            sw.WriteLine(this.saveEtc.etcEight.Value);

                            // etcNine if Wolf play 
                            sw.WriteLine(this.saveEtc.etcNine.Value);

                            // etcTen if Wolf Skill level 
                            sw.WriteLine(this.saveEtc.etcTen.Value);
                        }

                        // Taken after the writer's using block ends: disposing the writer flushes
                        // it and closes the CryptoStream, which writes the final padded block, so
                        // reading earlier would miss that block. MemoryStream.ToArray still works
                        // after the stream is closed.
                        encrypted = encryptStream.ToArray();
                    }
                }
            }

            SaveFile(saveNameEtc, encrypted);//SaveEtc필요한 메서드
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, so each save fully
        /// replaces the previous contents.
        /// </summary>
        private void SaveFile(string path, byte[] data)
        {
            using (FileStream fileStream = new FileStream(Path.Combine(mPath.Value, path), FileMode.Create, FileAccess.Write))
            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
            {
                binaryWriter.Write(data, 0, data.Length);
                binaryWriter.Flush();

                binaryWriter.Close();
                fileStream.Close();
            }

        }

        /// <summary>
        /// Writes droneType, voiceCheckCommand and then attack, defense, TP and HP for tiger, rhino
        /// and wolf in turn, 14 lines in all, the layout LoadGame expects.
        /// </summary>
        public void SaveGame()
        {
            byte[] encrypted;

            // Same key and IV as every Load method; changing either here alone makes files written
            // before the change unreadable.
            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream encryptStream = new MemoryStream())
                {
                    using (CryptoStream transfrom = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(transfrom))
                        {
                            sw.WriteLine((int)this.saveGame.droneType.Value);

                            sw.WriteLine(this.saveGame.voiceCheckCommand.Value);


                            sw.WriteLine(this.saveGame.tigerAttack.Value);
                            sw.WriteLine(this.saveGame.tigerDefense.Value);
                            sw.WriteLine(this.saveGame.tigerTP.Value);
                            sw.WriteLine(this.saveGame.tigerHP.Value);

                            sw.WriteLine(this.saveGame.rhinoAttack.Value);
                            sw.WriteLine(this.saveGame.rhinoDefense.Value);
                            sw.WriteLine(this.saveGame.rhinoTP.Value);
                            sw.WriteLine(this.saveGame.rhinoHP.Value);

                            sw.WriteLine(this.saveGame.wolfAttack.Value);
                            sw.WriteLine(this.saveGame.wolfDefense.Value);
                            sw.WriteLine(this.saveGame.wolfTP.Value);
                            sw.WriteLine(this.saveGame.wolfHP.Value);
                        }

                        // Same ordering reason as in SaveEtc: the final block exists only once the
                        // writer is disposed.
                        encrypted = encryptStream.ToArray();
                    }
                }
            }

            SaveFile(saveNameGame, encrypted);

        }

        /// <summary>
        /// Writes no values; with PKCS7 padding an empty plaintext still encrypts to a single
        /// 16-byte block, and that block is what the tutorial file holds.
        /// </summary>
        public void SaveTutorial()
        {
            byte[] encrypted;

            byte[] iv = System.Text.Encoding.UTF8.GetBytes("IV_PLACEHOLDER_0");//16개

            byte[] key = System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");//32개

            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream encryptStream = new MemoryStream())
                {
                    using (CryptoStream transfrom = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(transfrom))
                        {
                        }

                        encrypted = encryptStream.ToArray();
                    }
                }
            }

            SaveFile(saveNameTutorial, encrypted);


        }
    }
}
