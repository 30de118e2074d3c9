using UnityEngine;
using System;

namespace Lorvovan.Security
{
    // normal uint32 data security wrapper
    public class SecurityUInt32
    {
        /// <summary>
        /// Holds a uint as a random key, a masked value and a checksum, all unsigned. Unsigned
        /// arithmetic wraps modulo 2^32.
        /// </summary>
        private uint _key, _checksum, _value;

        public SecurityUInt32(uint val)
        {
            this.Value = val;
        }

        public uint Value
        {
            get
            {
                // check security
                uint checkSum = (_key * _value) ^ _key;
                // On a mismatch this requests Application.Quit, and the getter still returns a
                // value.
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                uint tmp = ~((uint.MaxValue - _value) ^ _key);
                byte[] bytes = BitConverter.GetBytes(tmp);
                return BitConverter.ToUInt32(bytes, 0);
            }
            set
            {
                // The bytes are copied through a 4-byte buffer, so tmp_value equals value.
                byte[] val = new byte[4];
                BitConverter.GetBytes(value).CopyTo(val, 0);
                uint tmp_value = BitConverter.ToUInt32(val, 0);

                // _key and _checksum encapsulated the value in our class so that others can't see it
                this._key = (uint)UnityEngine.Random.Range(0f, uint.MaxValue);
                this._value = ~(uint.MaxValue - tmp_value) ^ this._key;
                // A new key is chosen on every write, so the stored fields differ each time.
                this._checksum = (_key * _value) ^ _key;
            }
        }
    }
}
