namespace SerialCommunication.Protocol
{
    /// <summary>
    /// Four motor entries of one direction byte and one 16-bit value each, 3 bytes per motor, so 12
    /// bytes in all.
    /// </summary>
    public class DroneFighterMotor : ISerializable
    {
        public static int size = 12;
        public DroneFighterMotor()
        {
            // The array is sized for exactly four motors; parse and ToArray index 0 to 3 directly.
            this.motor = new MotorBlock[4];
            for (int i = 0; i < this.motor.Length; i++)
            {
                this.motor[i] = new MotorBlock();
            }
        }
        private MotorBlock[] motor
        {
            get;
            set;
        }
        public int getSize()
        {
            return size;
        }
        /// <summary>
        /// Returns null unless the buffer is exactly 12 bytes, so callers must check the result
        /// before use.
        /// </summary>
        public static DroneFighterMotor parse(byte[] bytes)
        {
            if (bytes.Length != size)
            {
                return null;
            }

            var moter = new DroneFighterMotor();
            var serializer = new Extractor(bytes);

            // Fields are read in the same order ToArray writes them; changing one side alone
            // misaligns every later motor.
            moter.motor[0].direction = (Protocol.Motor.Direction)serializer.getByte();
            moter.motor[0].value = serializer.getUInt16();
            moter.motor[1].direction = (Protocol.Motor.Direction)serializer.getByte();
            moter.motor[1].value = serializer.getUInt16();
            moter.motor[2].direction = (Protocol.Motor.Direction)serializer.getByte();
            moter.motor[2].value = serializer.getUInt16();
            moter.motor[3].direction = (Protocol.Motor.Direction)serializer.getByte();
            moter.motor[3].value = serializer.getUInt16();
            return moter;
        }
        public byte[] ToArray()
        {
            var bytes = new byte[size];
            var serializer = new Serializer();

            serializer.add(ref bytes, (byte)this.motor[0].direction);
            serializer.add(ref bytes, this.motor[0].value);
            serializer.add(ref bytes, (byte)this.motor[1].direction);
            serializer.add(ref bytes, this.motor[1].value);
            serializer.add(ref bytes, (byte)this.motor[2].direction);
            serializer.add(ref bytes, this.motor[2].value);
            serializer.add(ref bytes, (byte)this.motor[3].direction);
            serializer.add(ref bytes, this.motor[3].value);

            return bytes;
        }
    }

    /// <summary>
    /// One motor command: target byte, direction byte and a 16-bit value, 4 bytes total.
    /// </summary>
    public class MotorSingle : ISerializable
    {
        public static int size = 4;

        public MotorSingle()
        {
        }

        public byte target
        {
            get;
            set;
        }
        public Protocol.Motor.Direction direction
        {
            get;
            set;
        }
        public ushort value
        {
            get;
            set;
        }
        public int getSize()
        {
            return size;
        }
        /// <summary>
        /// Returns null for any length other than 4.
        /// </summary>
        public static MotorSingle parse(byte[] bytes)
        {
            if (bytes.Length != size)
            {
                return null;
            }

            var control = new MotorSingle();
            var serializer = new Extractor(bytes);

            control.target = serializer.getByte();
            control.direction = (Protocol.Motor.Direction)serializer.getByte();
            control.value = serializer.getUInt16();

            return control;
        }
        public byte[] ToArray()
        {
            var bytes = new byte[size];
            var serializer = new Serializer();

            serializer.add(ref bytes, this.target);
            serializer.add(ref bytes, (byte)this.direction);
            serializer.add(ref bytes, this.value);

            return bytes;
        }
    }
}
