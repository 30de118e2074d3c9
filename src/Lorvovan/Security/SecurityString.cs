using UnityEngine;
using System;
using System.Text;
using System.Linq;

namespace Lorvovan.Security
{
    // normal stirng data security wrapper
    public class SecurityString
    {
        /// <summary>
        /// Keeps the UTF-16 bytes of the string unmasked. Only the checksum and key are derived.
        /// </summary>
        private int _key, _checksum;
        private byte[] _value;

        public SecurityString(string val)
        {
            this.Value = val;
        }

        public string Value
        {
            get
            {
                // check security
                int tmp_key = BitConverter.ToInt32(_value.Concat(new byte[4]).ToArray(), 0);
                int checkSum = (_key * tmp_key) ^ _key;
                // On a mismatch this requests Application.Quit, and the getter still returns the
                // string.
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                return Encoding.Unicode.GetString(_value);
            }
            set
            {
                // _key and _checksum encapsulated the value in our class so that others can't see it
                byte[] tmp_value = Encoding.Unicode.GetBytes(value);
                // A string shorter than two characters (4 bytes) is filled with zero bytes for ToInt32.
                int tmp_key = BitConverter.ToInt32(tmp_value.Concat(new byte[4]).ToArray(), 0);

                // Reseeding sets Unity's global random state, which other UnityEngine.Random users
                // share.
                UnityEngine.Random.seed = UnityEngine.Random.Range(0, int.MaxValue);
                this._key = UnityEngine.Random.Range(0, int.MaxValue);
                this._checksum = (_key * tmp_key) ^ _key;
                _value = tmp_value;
            }
        }
    }
}
