/*
 * Two-byte control message holding signed wheel and accel values, one byte each, in the range -128
 * to 127.
 */
namespace SerialCommunication.Protocol.Control {
    public class Double8 : ISerializable {
        public sbyte wheel;
        public sbyte accel;

        public Double8() {
        }
        
        public static int size = 2;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 2 bytes. Byte 0 becomes wheel and byte 1
        /// becomes accel, each reinterpreted as signed, so 0xFF reads as -1.
        /// </summary>
        public static Double8 parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Double8 decodeData = new Double8();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.wheel = dataExtractor.getSByte();
            decodeData.accel = dataExtractor.getSByte();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, wheel);
            dataSerializer.add(ref dataArray, accel);
            return dataArray;
        }
    }
}
