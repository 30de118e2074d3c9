/*
 * Fixed 7-byte message carrying a system time, a DataType byte and a 16-bit crc16 field, read by
 * parse in the same order that ToArray writes them.
 */
namespace SerialCommunication.Protocol {
    public class Ack : ISerializable {
        public uint systemTime;
        public DataType dataType;
        public ushort crc16;

        public Ack() {
        }
        /// <summary>
        /// 4 + 1 + 2 = 7 bytes; parse rejects an array of any other length.
        /// </summary>
        public static int size = sizeof(uint) + 1 + sizeof(ushort);

        public int getSize()
        {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly size bytes long. crc16 is copied as read and is
        /// not checked here.
        /// </summary>
        public static Ack parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Ack decodeData = new Ack();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.systemTime = dataExtractor.getUInt32();
            decodeData.dataType = (DataType)dataExtractor.getByte();
            decodeData.crc16 = dataExtractor.getUInt16();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, systemTime);
            dataSerializer.add(ref dataArray, (byte)dataType);
            dataSerializer.add(ref dataArray, crc16);
            return dataArray;
        }
    }
}
