/*
 * Seven-byte status message: six mode, orientation and coordinate values, each cast to and from
 * its enum type as one byte, followed by a battery byte.
 */
using SerialCommunication.Protocol.Modes;

namespace SerialCommunication.Protocol {
    public class State : ISerializable {
        public Vehicle modeVehicle;
        /// <summary>
        /// Qualified with Modes because a bare System would name the System namespace.
        /// </summary>
        public Modes.System modeSystem;
        public Flight modeFlight;
        public Drive modeDrive;
        public SensorOrientation sensorOrientation;
        public Coordinate coordinate;
        public byte battery;

        public State() {
        }
        
        /// <summary>
        /// One byte for each of the seven fields.
        /// </summary>
        public static int size = 7;

        public int getSize() {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 7 bytes. Bytes 0-5 map to modeVehicle,
        /// modeSystem, modeFlight, modeDrive, sensorOrientation and coordinate, and byte 6 to
        /// battery; enum values are not range-checked.
        /// </summary>
        public static State parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            State decodeData = new State();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.modeVehicle = (Vehicle)dataExtractor.getByte();
            decodeData.modeSystem = (Modes.System)dataExtractor.getByte();
            decodeData.modeFlight = (Flight)dataExtractor.getByte();
            decodeData.modeDrive = (Drive)dataExtractor.getByte();
            decodeData.sensorOrientation = (SensorOrientation)dataExtractor.getByte();
            decodeData.coordinate = (Coordinate)dataExtractor.getByte();
            decodeData.battery = dataExtractor.getByte();
            return decodeData;
        }

        /// <summary>
        /// Must write in the order parse reads; each enum cast to byte keeps only its low eight
        /// bits.
        /// </summary>
        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, (byte)modeVehicle);
            dataSerializer.add(ref dataArray, (byte)modeSystem);
            dataSerializer.add(ref dataArray, (byte)modeFlight);
            dataSerializer.add(ref dataArray, (byte)modeDrive);
            dataSerializer.add(ref dataArray, (byte)sensorOrientation);
            dataSerializer.add(ref dataArray, (byte)coordinate);
            dataSerializer.add(ref dataArray, battery);
            return dataArray;
        }
    }
}
