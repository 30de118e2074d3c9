/*
 * Six-byte message made of three signed 16-bit angles (roll, pitch, yaw), read by parse in the
 * same order that ToArray writes them.
 */
namespace SerialCommunication.Protocol {
    public class Attitude : ISerializable {
        public short roll;
        public short pitch;
        public short yaw;

        public Attitude() {
        }
        
        public static int size = 6;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null for any length other than 6, so a successful parse consumes the whole array
        /// and none of the reads can fall back to a short-read zero.
        /// </summary>
        public static Attitude parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Attitude decodeData = new Attitude();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.roll = dataExtractor.getInt16();
            decodeData.pitch = dataExtractor.getInt16();
            decodeData.yaw = dataExtractor.getInt16();
            return decodeData;
        }

        /// <summary>
        /// Must keep parse's order: roll, pitch, yaw.
        /// </summary>
        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, roll);
            dataSerializer.add(ref dataArray, pitch);
            dataSerializer.add(ref dataArray, yaw);
            return dataArray;
        }
    }
}
