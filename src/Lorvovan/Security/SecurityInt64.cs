using UnityEngine;
using System;

namespace Lorvovan.Security
{
    // normal int64 data security wrapper
    public class SecurityInt64
    {
        /// <summary>
        /// Holds a long as a random key, a masked value and a checksum, using 64-bit wrapping
        /// arithmetic.
        /// </summary>
        private long _key, _checksum, _value;

        public SecurityInt64(long val)
        {
            this.Value = val;
        }

        public long Value
        {
            get
            {
                // check security
                long checkSum = (_key * _value) ^ _key;
                // On a mismatch this requests Application.Quit, and the getter still returns a
                // value.
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                long tmp = ~((long.MaxValue - _value) ^ _key);
                byte[] bytes = BitConverter.GetBytes(tmp);
                return BitConverter.ToInt64(bytes, 0);
            }
            set
            {
                // The bytes are copied through an 8-byte buffer, so tmp_value equals value.
                byte[] val = new byte[8];
                BitConverter.GetBytes(value).CopyTo(val, 0);
                long tmp_value = BitConverter.ToInt64(val, 0);

                // _key and _checksum encapsulated the value in our class so that others can't see it
                this._key = (long)UnityEngine.Random.Range(0f, long.MaxValue);
                this._value = ~(long.MaxValue - tmp_value) ^ this._key;
                // A new key is chosen on every write, so the stored fields differ each time.
                this._checksum = (_key * _value) ^ _key;
            }
        }
    }
}
