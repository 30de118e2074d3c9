/*
 * Four-byte ping message whose only content is a 32-bit system time.
 */
namespace SerialCommunication.Protocol {
    public class Ping : ISerializable {
        public uint systemTime;

        public Ping() {
        }

        public static int size = sizeof(uint);

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 4 bytes; otherwise systemTime is the whole
        /// array read in host byte order.
        /// </summary>
        public static Ping parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Ping decodeData = new Ping();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.systemTime = dataExtractor.getUInt32();

            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, systemTime);
            return dataArray;
        }
    }
}
