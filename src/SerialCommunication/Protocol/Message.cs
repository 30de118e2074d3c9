/*
 * Defines fixed-length wire formats for an IR value, an IMU sample, a pair of joystick states and
 * a button event. Each has a static size and a parse that returns null unless the array has
 * exactly that length and then reads fields through Extractor. A matching ToArray writes the same
 * fields in the same order through Serializer. Enum fields travel as single bytes and are cast
 * without validation in both directions. MotorBlock only groups a value with a direction and has
 * no encoding here.
 */
using SerialCommunication.Protocol.Joystick;
using SerialCommunication.Protocol.Modes;
using SerialCommunication.Protocol.Count;

namespace SerialCommunication.Protocol {
    public class IrMessage : ISerializable {
        public uint irData;
        
        public IrMessage() {
        }

        /// <summary>
        /// 4 bytes; the whole payload is irData.
        /// </summary>
        public static int size = sizeof(uint);

        public int getSize() {
            return size;
        }

        public static IrMessage parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            IrMessage decodeData = new IrMessage();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.irData = dataExtractor.getUInt32();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, irData);
            return dataArray;
        }
    }

    /// <summary>
    /// Uses auto-properties rather than fields, but the wire layout is built the same way.
    /// </summary>
    public class Imu : ISerializable {
        public uint systemTime { get; set; }
        public short accX       { get; set; }
        public short accY       { get; set; }
        public short accZ       { get; set; }
        public short gyroR      { get; set; }
        public short gyroP      { get; set; }
        public short gyroY      { get; set; }
        public short angleR     { get; set; }
        public short angleP     { get; set; }
        public short angleY     { get; set; }

        public int getSize() {
            return size;
        }

        /// <summary>
        /// 4 bytes of systemTime plus nine shorts at 2 bytes each = 22 bytes.
        /// </summary>
        public static int size = sizeof(uint) + sizeof(short) * 9;

        public static Imu parse(byte[] bytes) {
            if (bytes.Length != size)
                return null;
            Imu data = new Imu();
            Extractor extractor = new Extractor(bytes);

            // The order is fixed: time, then accelerometer X/Y/Z, gyro R/P/Y and angle R/P/Y, 2
            // bytes each; ToArray must write the same sequence.
            data.systemTime = extractor.getUInt32();
            data.accX = extractor.getInt16();
            data.accY = extractor.getInt16();
            data.accZ = extractor.getInt16();
            data.gyroR = extractor.getInt16();
            data.gyroP = extractor.getInt16();
            data.gyroY = extractor.getInt16();
            data.angleR = extractor.getInt16();
            data.angleP = extractor.getInt16();
            data.angleY = extractor.getInt16();
            return data;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, systemTime);
            dataSerializer.add(ref dataArray, accX);
            dataSerializer.add(ref dataArray, accY);
            dataSerializer.add(ref dataArray, accZ);
            dataSerializer.add(ref dataArray, gyroR);
            dataSerializer.add(ref dataArray, gyroP);
            dataSerializer.add(ref dataArray, gyroY);
            dataSerializer.add(ref dataArray, angleR);
            dataSerializer.add(ref dataArray, angleP);
            dataSerializer.add(ref dataArray, angleY);
            return dataArray;
        }

    }

    /// <summary>
    /// One stick's state: signed x and y offsets plus three enums, each sent as one byte, 5 bytes
    /// in all.
    /// </summary>
    public class JoystickBlock {
        public sbyte x;
        public sbyte y;
        public Direction direction;
        public Event joystickEvent;
        public Joystick.Command command;
    }

    public class JoystickController : ISerializable {
        /// <summary>
        /// Both blocks are created here so that parse can assign into them directly; without them
        /// those assignments would hit null.
        /// </summary>
        public JoystickController() {
            joystickLeft = new JoystickBlock();
            joystickRight = new JoystickBlock();
        }
        public JoystickBlock joystickLeft;
        public JoystickBlock joystickRight;


        public int getSize() {
            return size;
        }

        /// <summary>
        /// Two blocks of 2 signed bytes and 3 enum bytes each: 4 + 6 = 10. Bytes 0-4 belong to the
        /// left stick and bytes 5-9 to the right.
        /// </summary>
        public static int size = sizeof(sbyte) * 4 + sizeof(byte) * 6;

        public static JoystickController parse(byte[] bytes) {
            if (bytes.Length != size)
                return null;
            JoystickController data = new JoystickController();
            Extractor extractor = new Extractor(bytes);

            data.joystickLeft.x = extractor.getSByte();
            data.joystickLeft.y = extractor.getSByte();
            // The enum casts take the raw byte without validation, so unknown codes survive as
            // undefined values.
            data.joystickLeft.direction = (Direction)extractor.getByte();
            data.joystickLeft.joystickEvent = (Event)extractor.getByte();
            data.joystickLeft.command = (Joystick.Command)extractor.getByte();
            data.joystickRight.x = extractor.getSByte();
            data.joystickRight.y = extractor.getSByte();
            data.joystickRight.direction = (Direction)extractor.getByte();
            data.joystickRight.joystickEvent = (Event)extractor.getByte();
            data.joystickRight.command = (Joystick.Command)extractor.getByte();
            return data;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            // Each enum is narrowed to one byte, keeping only its low eight bits. Left-stick
            // fields must come before right-stick fields to match parse.
            dataSerializer.add(ref dataArray, joystickLeft.x);
            dataSerializer.add(ref dataArray, joystickLeft.y);
            dataSerializer.add(ref dataArray, (byte)joystickLeft.direction);
            dataSerializer.add(ref dataArray, (byte)joystickLeft.joystickEvent);
            dataSerializer.add(ref dataArray, (byte)joystickLeft.command);
            dataSerializer.add(ref dataArray, joystickRight.x);
            dataSerializer.add(ref dataArray, joystickRight.y);
            dataSerializer.add(ref dataArray, (byte)joystickRight.direction);
            dataSerializer.add(ref dataArray, (byte)joystickRight.joystickEvent);
            dataSerializer.add(ref dataArray, (byte)joystickRight.command);
            return dataArray;
        }

    }

    /// <summary>
    /// Three-byte button message: a 16-bit button number followed by a one-byte Button.Event.
    /// </summary>
    public class ControllerButton : ISerializable {
        public ushort button {
                get;
                set;
        }
        public Button.Event buttonEvent {
            get;
            set;
        }

        public int getSize() {
            return size;
        }

        public static int size = sizeof(ushort) + sizeof(byte);

        /// <summary>
        /// Returns null unless the array is exactly 3 bytes; button comes from bytes 0-1 in host
        /// byte order.
        /// </summary>
        public static ControllerButton parse(byte[] bytes) {
            if (bytes.Length != size)
                return null;
            ControllerButton data = new ControllerButton();
            Extractor extractor = new Extractor(bytes);

            data.button = extractor.getUInt16();
            data.buttonEvent = (Button.Event)extractor.getByte();
            return data;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, button);
            dataSerializer.add(ref dataArray, (byte)buttonEvent);
            return dataArray;
        }
    }


    /// <summary>
    /// Plain holder with no size, parse or ToArray, so this code never encodes it on its own.
    /// </summary>
    public class MotorBlock {
        public ushort value {
            get;
            set;
        }
        public Motor.Direction direction {
            get;
            set;
        }
    }


}
