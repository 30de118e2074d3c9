using UnityEngine;
using System;

namespace Lorvovan.Security
{

    // normal int32 data security wrapper
    public class SecurityInt32
    {
        /// <summary>
        /// Holds an int as a random key, a masked value and a checksum. The checksum is checked on
        /// every read.
        /// </summary>
        private int _key, _checksum, _value;


        public SecurityInt32(int val)
        {
            this.Value = val;
        }

        public int Value
        {
            get
            {
                // check security
                int checkSum = (_key * _value) ^ _key;
                // On a mismatch this requests Application.Quit, and the getter still returns a
                // value.
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                return ~((int.MaxValue - _value) ^ _key);
            }
            set
            {
                // _key and _checksum encapsulated the value in our class so that others can't see it
                UnityEngine.Random.seed = UnityEngine.Random.Range(0, int.MaxValue);
                this._key = UnityEngine.Random.Range(0, int.MaxValue);
                this._value = ~(int.MaxValue - value) ^ this._key;
                // The checksum is computed from the key and the masked value, never from the plain
                // value. Products wrap without an exception because the code is unchecked.
                this._checksum = (_key * _value) ^ _key;
            }
        }

    }
}
