/*
 * Six-byte counter message: a 32-bit unsigned drive time followed by a 16-bit accident count.
 */
namespace SerialCommunication.Protocol.Count {
    public class Drive : ISerializable{
        public uint timeDrive;
        public ushort countAccident;

        public Drive() {
        }

        /// <summary>
        /// 4 bytes of timeDrive plus 2 of countAccident.
        /// </summary>
        public static int size = 6;
        
        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null for any other length; the field order must stay in step with ToArray.
        /// </summary>
        public static Drive parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Drive decodeData = new Drive();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.timeDrive = dataExtractor.getUInt32();
            decodeData.countAccident = dataExtractor.getUInt16();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, timeDrive);
            dataSerializer.add(ref dataArray, countAccident);
            return dataArray;
        }
    }
}
