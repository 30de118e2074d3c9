/*
 * Two-byte light message carrying an unsigned flags byte and an unsigned brightness byte, each
 * 0-255.
 */
namespace SerialCommunication.Protocol.Light {
    public class Manual : ISerializable {
        public byte flags;
        public byte brightness;

        public Manual() {
        }

        public static int size = 2;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 2 bytes; flags comes first and brightness
        /// second, matching ToArray.
        /// </summary>
        public static Manual parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Manual decodeData = new Manual();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.flags = dataExtractor.getByte();
            decodeData.brightness = dataExtractor.getByte();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, flags);
            dataSerializer.add(ref dataArray, brightness);
            return dataArray;
        }
    }
}
