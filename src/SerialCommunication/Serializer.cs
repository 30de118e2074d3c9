using System;

namespace SerialCommunication
{
    /// <summary>
    /// Writes values little-endian into a caller-supplied buffer at a running offset; a single
    /// instance fills one buffer front to back.
    /// </summary>
    public class Serializer
    {
        public Serializer()
        {
            this.counter = 0;
        }

        private int counter;

        public int getCounter()
        {
            return this.counter;
        }

        /// <summary>
        /// Rejects a null buffer or a write that would pass its end; the offset is not moved on
        /// failure.
        /// </summary>
        private bool checkData(byte[] data, int length)
        {
            if (data == null)
            {
                return false;
            }
            if (data.Length < this.counter + length)
            {
                return false;
            }
            return true;
        }

        public bool add(ref byte[] data, sbyte value)
        {
            if (!this.checkData(data, 1))
            {
                return false;
            }
            this.counter++;
            data[this.counter - 1] = (byte)value;
            return true;
        }

        public bool add(ref byte[] data, byte value)
        {
            if (!this.checkData(data, 1))
            {
                return false;
            }
            this.counter++;
            data[this.counter - 1] = value;
            return true;
        }

        public bool add(ref byte[] data, bool value)
        {
            if (!this.checkData(data, 1))
            {
                return false;
            }
            this.counter++;
            data[this.counter - 1] = (byte)(value == true ? 1 : 0);
            return true;
        }

        /// <summary>
        /// Throws if dataArray itself is null, since its Length is read before any check.
        /// </summary>
        public bool add(ref byte[] data, byte[] dataArray)
        {
            if (!this.checkData(data, dataArray.Length))
            {
                return false;
            }
            for (int i = 0; i < dataArray.Length; i++)
            {
                data[this.counter + i] = dataArray[i];
            }
            this.counter += dataArray.Length;
            return true;
        }

        public bool add(ref byte[] data, short value)
        {
            if (!this.checkData(data, 2))
            {
                return false;
            }
            this.counter += 2;
            // Low byte first: 0x1234 is written as 0x34 then 0x12.
            data[this.counter - 2] = (byte)(value & 255);
            data[this.counter - 1] = (byte)(value >> 8 & 255);
            return true;
        }

        public bool add(ref byte[] data, ushort value)
        {
            if (!this.checkData(data, 2))
            {
                return false;
            }
            this.counter += 2;
            data[this.counter - 2] = (byte)(value & 255);
            data[this.counter - 1] = (byte)(value >> 8 & 255);
            return true;
        }

        public bool add(ref byte[] data, int value)
        {
            if (!this.checkData(data, 4))
            {
                return false;
            }
            this.counter += 4;
            data[this.counter - 4] = (byte)(value & 255);
            data[this.counter - 3] = (byte)(value >> 8 & 255);
            data[this.counter - 2] = (byte)(value >> 16 & 255);
            data[this.counter - 1] = (byte)(value >> 24 & 255);
            return true;
        }

        public bool add(ref byte[] data, uint value)
        {
            if (!this.checkData(data, 4))
            {
                return false;
            }
            this.counter += 4;
            data[this.counter - 4] = (byte)(value & 255u);
            data[this.counter - 3] = (byte)(value >> 8 & 255u);
            data[this.counter - 2] = (byte)(value >> 16 & 255u);
            data[this.counter - 1] = (byte)(value >> 24 & 255u);
            return true;
        }

        public bool add(ref byte[] data, long value)
        {
            if (!this.checkData(data, 8))
            {
                return false;
            }
            // BitConverter follows machine byte order, unlike the explicit little-endian writes
            // for smaller types.
            byte[] bytes = BitConverter.GetBytes(value);
            bytes.CopyTo(data, this.counter);
            this.counter += 8;
            return true;
        }

        public bool add(ref byte[] data, ulong value)
        {
            if (!this.checkData(data, 8))
            {
                return false;
            }
            byte[] bytes = BitConverter.GetBytes(value);
            bytes.CopyTo(data, this.counter);
            this.counter += 8;
            return true;
        }
    }
}
