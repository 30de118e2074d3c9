/*
 * Keeps 64-bit integers and strings in memory in a masked form alongside a checksum, so that a
 * stored value altered outside these setters is noticed on the next read. Each setter draws a
 * fresh random key, stores the masked data and records a checksum built from the key and that
 * data. Each getter recomputes the checksum, calls Application.Quit on a mismatch, and then
 * unmasks and returns the value. The three classes follow the same pattern, and none shares state
 * with another.
 */
using UnityEngine;
using System;
using System.Linq;

namespace Global
{
    public class SecurityInt64
	{
        private long _key;
        private long _checksum;
        private long _value;

		public SecurityInt64(long val)
		{
            Value = val;
		}

        public long Value
        {
            get 
			{
                // Multiplication binds tighter than XOR, so this is (_key * _value) ^ _key, the
                // same formula the setter used; the product wraps on overflow in the default
                // unchecked context.
                long checksum = _key * _value ^ _key;
                if (_checksum != checksum)
                {
                    // Application.Quit does not end this call, so execution continues and a value
                    // is still returned; in the editor Quit has no effect.
                    Application.Quit();
                }
                long valToLong = ~(long.MaxValue - _value ^ _key);
                byte[] getBytes = BitConverter.GetBytes(valToLong);

                return BitConverter.ToInt64(getBytes, 0);
            }
            set 
			{
                byte[] valToByte = new byte[sizeof(long)];
                BitConverter.GetBytes(value).CopyTo(valToByte, 0);
                long valToLong = BitConverter.ToInt64(valToByte, 0);

                // long converts implicitly to float but not to int, so this calls the float
                // overload of Random.Range and casts the result back to long.
                _key = (long)UnityEngine.Random.Range(0, long.MaxValue);
                _value = ~(long.MaxValue - valToLong) ^ _key;
                _checksum = _key * _value ^ _key;
            }
        }
    };

    public class SecurityString
    {
        private int _key;
        private int _checksum;
        private byte[] _value;

        public SecurityString(string val)
        {
            Value = val;
        }

        public string Value
        {
            get
            {
                // Zero bytes fill a value shorter than two UTF-16 characters (4 bytes) for ToInt32.
                int valToInt = BitConverter.ToInt32(_value.Concat(new byte[4]).ToArray(), 0);
                int checksum = _key * valToInt ^ _key;
                if (_checksum != checksum)
                {
                    Application.Quit();
                }
                // The text itself is kept as plain UTF-16 bytes; only the checksum involves the
                // key.
                return System.Text.Encoding.Unicode.GetString(_value);
            }
            set
            {
                // Encoding.Unicode is UTF-16 little-endian; a null value throws
                // ArgumentNullException here.
                byte[] valToByte = System.Text.Encoding.Unicode.GetBytes(value);
                // Only the first four bytes, the first two characters, feed the checksum: for "A"
                // the bytes 41 00 are padded to 41 00 00 00, giving 65 on a little-endian machine,
                // so the checksum is key * 65 ^ key; an empty string gives 0 and a checksum equal
                // to the key.
                int valToInt = BitConverter.ToInt32(valToByte.Concat(new byte[4]).ToArray(), 0);

                // Reseeds Unity's shared random state from a number it draws itself, which affects
                // every later UnityEngine.Random call.
                UnityEngine.Random.InitState(UnityEngine.Random.Range(0, int.MaxValue));
                _key = (int)UnityEngine.Random.Range(0, int.MaxValue);
                _checksum = _key * valToInt ^ _key;
                _value = valToByte;
            }
        }
    };

    public class SecurityUInt64
    {
        private ulong _key;
        private ulong _checksum;
        private ulong _value;

        public SecurityUInt64(ulong val)
        {
            Value = val;
        }

        public ulong Value
        {
            get
            {
                ulong checksum = _key * _value ^ _key;
                if (_checksum != checksum)
                {
                    Application.Quit();
                }
                ulong valToLong = ~(ulong.MaxValue - _value ^ _key);
                byte[] getBytes = BitConverter.GetBytes(valToLong);

                return BitConverter.ToUInt64(getBytes, 0);
            }
            set
            {
                byte[] valToByte = new byte[sizeof(ulong)];
                BitConverter.GetBytes(value).CopyTo(valToByte, 0);
                ulong valToUlong = BitConverter.ToUInt64(valToByte, 0);

                _key = (ulong)UnityEngine.Random.Range(0, ulong.MaxValue);
                _value = ~(ulong.MaxValue - valToUlong) ^ _key;
                _checksum = _key * _value ^ _key;
            }
        }
    };
}
