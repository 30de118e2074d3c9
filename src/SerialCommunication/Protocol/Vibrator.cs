namespace SerialCommunication.Protocol
{
    /// <summary>
    /// Mode byte plus two 16-bit values, 5 bytes.
    /// </summary>
    public class ControllerBuzzer : ISerializable
    {
        public static int size = 5;

        public ControllerBuzzer()
        {
        }

        public Buzzer.Mode mode
        {
            get;
            set;
        }
        public ushort value
        {
            get;
            set;
        }
        public ushort time
        {
            get;
            set;
        }
        public int getSize()
        {
            return size;
        }
        /// <summary>
        /// Returns null unless the buffer is exactly 5 bytes; fields come back in write order.
        /// </summary>
        public static ControllerBuzzer parse(byte[] bytes)
        {
            if (bytes.Length != size)
            {
                return null;
            }

            var control = new ControllerBuzzer();
            var serializer = new Extractor(bytes);

            control.mode = (Buzzer.Mode)serializer.getByte();
            control.value = serializer.getUInt16();
            control.time = serializer.getUInt16();

            return control;
        }
        public byte[] ToArray()
        {
            var bytes = new byte[size];
            var serializer = new Serializer();

            serializer.add(ref bytes, (byte)this.mode);
            serializer.add(ref bytes, this.value);
            serializer.add(ref bytes, this.time);

            return bytes;
        }
    }

    /// <summary>
    /// Mode byte plus on, off and total as 16-bit values, 7 bytes.
    /// </summary>
    public class ControllerVibrator : ISerializable
    {
        public static int size = 7;

        public ControllerVibrator()
        {
        }

        public Vibrator.Mode mode
        {
            get;
            set;
        }
        public ushort on
        {
            get;
            set;
        }
        public ushort off
        {
            get;
            set;
        }
        public ushort total
        {
            get;
            set;
        }
        public int getSize()
        {
            return size;
        }
        /// <summary>
        /// Returns null unless the buffer is exactly 7 bytes.
        /// </summary>
        public static ControllerVibrator parse(byte[] bytes)
        {
            if (bytes.Length != size)
            {
                return null;
            }

            var control = new ControllerVibrator();
            var serializer = new Extractor(bytes);

            control.mode = (Vibrator.Mode)serializer.getByte();
            control.on = serializer.getUInt16();
            control.off = serializer.getUInt16();
            control.total = serializer.getUInt16();

            return control;
        }
        public byte[] ToArray()
        {
            var bytes = new byte[size];
            var serializer = new Serializer();

            serializer.add(ref bytes, (byte)this.mode);
            serializer.add(ref bytes, this.on);
            serializer.add(ref bytes, this.off);
            serializer.add(ref bytes, this.total);

            return bytes;
        }
    }
}
