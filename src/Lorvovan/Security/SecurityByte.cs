/*
 * Keeps a byte in memory only in masked form: each write picks a new random key and stores the
 * masked value with a checksum, and each read checks that checksum, quitting the application on
 * mismatch, before unmasking.
 */
using UnityEngine;
using System;

namespace Lorvovan.Security
{
    // normal byte data security wrapper
    public class SecurityByte
    {
        private int _key, _checksum, _value;

        public SecurityByte(byte val)
        {
            this.Value = val;
        }

        public byte Value
        {
            get
            {
                // check security
                int checkSum = (_key * _value) ^ _key;
                if (_checksum != checkSum)
                {
                    // 해킹 당함.
                    Application.Quit();
                }

                int tmp = ~((int.MaxValue - _value) ^ _key);
                byte[] bytes = BitConverter.GetBytes(tmp);
                return (byte)BitConverter.ToChar(bytes, 0);
            }
            set
            {
                // _key and _checksum encapsulated the value in
                byte[] val = new byte[4];
                BitConverter.GetBytes((Int16)value).CopyTo(val, 0);
                int tmp_value = BitConverter.ToInt32(val, 0);

                UnityEngine.Random.seed = UnityEngine.Random.Range(0, int.MaxValue);
                this._key = UnityEngine.Random.Range(0, int.MaxValue);
                // ~(int.MaxValue - v) flips just the sign bit, then the key is XORed in; for
                // example v=5, k=3 stores 0x80000006, and the getter turns that back into 5.
                this._value = ~(int.MaxValue - tmp_value) ^ this._key;
                this._checksum = (_key * _value) ^ _key;
            }
        }
    }
}
