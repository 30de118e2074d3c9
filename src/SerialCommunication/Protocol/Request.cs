/*
 * One-byte request message naming a DataType.
 */
namespace SerialCommunication.Protocol {
    public class Request : ISerializable {
        public DataType dataType;

        public Request() {
        }

        public static int size = 1;
        
        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly one byte. That byte is cast to DataType without
        /// a check, so any value 0-255 is accepted.
        /// </summary>
        public static Request parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Request decodeData = new Request();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.dataType = (DataType)dataExtractor.getByte();
            return decodeData;
        }

        /// <summary>
        /// The enum is narrowed to a single byte for sending.
        /// </summary>
        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, (byte)dataType);
            return dataArray;
        }
    }
}
