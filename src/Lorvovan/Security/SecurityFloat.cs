using UnityEngine;
using System;

namespace Lorvovan.Security
{
    // normal float data security wrapper
    public class SecurityFloat
    {
        /// <summary>
        /// Holds a float by its raw 32-bit pattern in an int, with a random key and a checksum.
        /// </summary>
        private int _key, _checksum, _value;

        public SecurityFloat(float val)
        {
            this.Value = val;
        }

        public float Value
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

                int tmp = ~((int.MaxValue - _value) ^ _key);
                byte[] bytes = BitConverter.GetBytes(tmp);
                // Reads the bits back as a float, so NaN and infinity are kept as raw bit
                // patterns.
                return BitConverter.ToSingle(bytes, 0);
            }
            set
            {
                byte[] val = new byte[4];
                BitConverter.GetBytes(value).CopyTo(val, 0);
                // Reinterprets the float's IEEE 754 bits as an int; no rounding takes place. For
                // example, 1.0f becomes 0x3F800000.
                int tmp_value = BitConverter.ToInt32(val, 0);

                // _key and _checksum encapsulated the value in our class so that others can't see it
                this._key = UnityEngine.Random.Range(0, int.MaxValue);
                this._value = ~(int.MaxValue - tmp_value) ^ this._key;
                // The checksum is computed from the masked bits, so it has to be rewritten
                // whenever _value changes.
                this._checksum = (_key * _value) ^ _key;
            }
        }

    }

}
