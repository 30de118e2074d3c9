/*
 * Reads primitive values in sequence from a byte array through a cursor that each successful read
 * advances by the value's width. Multi-byte values are decoded with BitConverter, so they use the
 * host byte order. Every reader first checks that enough bytes remain. On a short read the ref
 * overloads return false and the value overloads return zero, and in both cases the cursor stays
 * where it was. Callers must read fields in exactly the order and widths the producer wrote them.
 */
using System;

namespace SerialCommunication {
    public class Extractor {
        /// <summary>
        /// Index of the next unread byte; starts at 0 and only moves forward.
        /// </summary>
        private int counter;
        private byte[] dataArray;

        /// <summary>
        /// The array is held by reference, not copied, and a null array makes every read fail.
        /// </summary>
        public Extractor(byte[] newDataArray) {
            dataArray = newDataArray;
            counter = 0;
        }

        /// <summary>
        /// Equals the number of bytes consumed so far.
        /// </summary>
        public int getCounter() {
            return counter;
        }

        /// <summary>
        /// True when at least length bytes remain past counter. Example: a 6-byte array with
        /// counter 4 passes checkData(2) but fails checkData(4).
        /// </summary>
        private bool checkData(int length) {
            if (dataArray == null)
                return false;
            if (dataArray.Length < counter + length)
                return false;
            return true;
        }

        /// <summary>
        /// On failure value is left unchanged and false is returned, which lets a caller tell a
        /// short buffer from a real zero.
        /// </summary>
        public bool getSByte(ref sbyte value) {
            if (checkData(1) == false) {
                return false;
            }
            // The cursor moves first, so the value is read at counter - 1, the byte just consumed.
            counter++;
            value = (sbyte)dataArray[counter - 1];
            return true;
        }

        public bool getByte(ref byte value) {
            if (checkData(1) == false) {
                return false;
            }
            counter++;
            value = (byte)dataArray[counter - 1];
            return true;
        }
        
        public bool getInt16(ref Int16 value) {
            if (checkData(2) == false) {
                return false;
            }
            counter += 2;
            value = BitConverter.ToInt16(dataArray, counter - 2);
            return true;
        }

        public bool getUInt16(ref UInt16 value) {
            if (checkData(2) == false) {
                return false;
            }
            counter += 2;
            value = BitConverter.ToUInt16(dataArray, counter - 2);
            return true;
        }

        public bool getInt32(ref Int32 value) {
            if (checkData(4) == false) {
                return false;
            }
            counter += 4;
            value = BitConverter.ToInt32(dataArray, counter - 4);
            return true;
        }

        public bool getUInt32(ref UInt32 value) {
            if (checkData(4) == false) {
                return false;
            }
            counter += 4;
            value = BitConverter.ToUInt32(dataArray, counter - 4);
            return true;
        }

        public bool getInt64(ref Int64 value) {
            if (checkData(8) == false) {
                return false;
            }
            counter += 8;
            value = BitConverter.ToInt64(dataArray, counter - 8);
            return true;
        }

        public bool getUInt64(ref UInt64 value) {
            if (checkData(8) == false) {
                return false;
            }
            counter += 8;
            value = BitConverter.ToUInt64(dataArray, counter - 8);
            return true;
        }

        /// <summary>
        /// Returns 0 when no byte remains, which looks the same as a stored 0; use the ref overload
        /// when that difference matters.
        /// </summary>
        public sbyte getSByte() {
            if (checkData(1) == false) {
                return 0;
            }
            counter++;
            return (sbyte)dataArray[counter - 1];
        }

        public byte getByte() {
            if (checkData(1) == false) {
                return 0;
            }
            counter++;
            return (byte)dataArray[counter - 1];
        }

        /// <summary>
        /// Worked case: the array {0x34, 0x12} on a little-endian host gives 0x1234 (4660) and
        /// leaves counter at 2.
        /// </summary>
        public Int16 getInt16() {
            if (checkData(2) == false) {
                return 0;
            }
            counter += 2;
            return BitConverter.ToInt16(dataArray, counter - 2);
        }

        public UInt16 getUInt16() {
            if (checkData(2) == false) {
                return 0;
            }
            counter += 2;
            return BitConverter.ToUInt16(dataArray, counter - 2);
        }

        public Int32 getInt32() {
            if (checkData(4) == false) {
                return 0;
            }
            counter += 4;
            return BitConverter.ToInt32(dataArray, counter - 4);
        }

        public UInt32 getUInt32() {
            if (checkData(4) == false) {
                return 0;
            }
            counter += 4;
            return BitConverter.ToUInt32(dataArray, counter - 4);
        }

        public Int64 getInt64() {
            if (checkData(8) == false) {
                return 0;
            }
            counter += 8;
            return BitConverter.ToInt64(dataArray, counter - 8);
        }

        public UInt64 getUInt64() {
            if (checkData(8) == false) {
                return 0;
            }
            counter += 8;
            return BitConverter.ToUInt64(dataArray, counter - 8);
        }

        /// <summary>
        /// Reinterprets the four bytes as an IEEE 754 single-precision value; no numeric conversion
        /// takes place.
        /// </summary>
        public float getFloat32() {
            if (checkData(4) == false) {
                return 0.0f;
            }
            counter += 4;
            return BitConverter.ToSingle(dataArray, counter - 4);
        }

        public double getDouble64() {
            if (checkData(8) == false) {
                return 0.0;
            }
            counter += 8;
            return BitConverter.ToDouble(dataArray, counter - 8);
        }
    };
}
