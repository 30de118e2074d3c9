/*
 * Four-byte control message with one signed byte each for roll, pitch, yaw and throttle, in that
 * order on the wire.
 */
namespace SerialCommunication.Protocol.Control {
    public class Quad8 : ISerializable {
        public sbyte roll;
        public sbyte pitch;
        public sbyte yaw;
        public sbyte throttle;

        public Quad8() {
        }

        public static int size = 4;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 4 bytes. Each byte is reinterpreted as signed,
        /// so 0x80 becomes -128 and 0x7F stays 127.
        /// </summary>
        public static Quad8 parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Quad8 decodeData = new Quad8();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.roll = dataExtractor.getSByte();
            decodeData.pitch = dataExtractor.getSByte();
            decodeData.yaw = dataExtractor.getSByte();
            decodeData.throttle = dataExtractor.getSByte();
            return decodeData;
        }

        /// <summary>
        /// Must keep the roll, pitch, yaw, throttle order that parse reads.
        /// </summary>
        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, roll);
            dataSerializer.add(ref dataArray, pitch);
            dataSerializer.add(ref dataArray, yaw);
            dataSerializer.add(ref dataArray, throttle);
            return dataArray;
        }
    }
}
