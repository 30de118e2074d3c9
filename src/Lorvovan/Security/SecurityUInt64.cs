using UnityEngine;
using System;

namespace Lorvovan.Security
{
    // normal uint64 data security wrapper
    public class SecurityUInt64
    {
        /// <summary>
        /// Holds a ulong as a random key, a masked value and a checksum, using unsigned 64-bit
        /// wrapping arithmetic.
        /// </summary>
        private ulong _key, _checksum, _value;

        public SecurityUInt64(ulong val)
        {
            this.Value = val;
        }

        public ulong Value
        {
            get
            {
                // check security
                ulong checkSum = (_key * _value) ^ _key;
                // On a mismatch this requests Application.Quit, and the getter still returns a
                // value.
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                ulong tmp = ~((ulong.MaxValue - _value) ^ _key);
                byte[] bytes = BitConverter.GetBytes(tmp);
                return BitConverter.ToUInt64(bytes, 0);
            }
            set
            {
                // The bytes are copied through an 8-byte buffer, so tmp_value equals value.
                byte[] val = new byte[8];
                BitConverter.GetBytes(value).CopyTo(val, 0);
                ulong tmp_value = BitConverter.ToUInt64(val, 0);

                // _key and _checksum encapsulated the value in our class so that others can't see it
                this._key = (ulong)UnityEngine.Random.Range(0f, ulong.MaxValue);
                this._value = ~(ulong.MaxValue - tmp_value) ^ this._key;
                // A new key is chosen on every write, so the stored fields differ each time.
                this._checksum = (_key * _value) ^ _key;
            }
        }
    }
}
