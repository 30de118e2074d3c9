/*
 * Ten-byte counter message with a 32-bit flight time and three 16-bit counts for take-offs,
 * landings and accidents.
 */
namespace SerialCommunication.Protocol.Count {
    public class Flight : ISerializable{
        public uint timeFlight;
        public ushort countTakeOff;        
        public ushort countLanding;
        public ushort countAccident;

        public Flight() {
        }
        
        /// <summary>
        /// 4 + 2 + 2 + 2 = 10. Adding a field means raising this value, because parse compares
        /// lengths exactly.
        /// </summary>
        public static int size = 10;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Reads timeFlight from bytes 0-3, then countTakeOff from 4-5, countLanding from 6-7 and
        /// countAccident from 8-9.
        /// </summary>
        public static Flight parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Flight decodeData = new Flight();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.timeFlight = dataExtractor.getUInt32();
            decodeData.countTakeOff = dataExtractor.getUInt16();
            decodeData.countLanding = dataExtractor.getUInt16();
            decodeData.countAccident = dataExtractor.getUInt16();
            return decodeData;
        }

        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, timeFlight);
            dataSerializer.add(ref dataArray, countTakeOff);
            dataSerializer.add(ref dataArray, countLanding);
            dataSerializer.add(ref dataArray, countAccident);
            return dataArray;
        }
    }
}
