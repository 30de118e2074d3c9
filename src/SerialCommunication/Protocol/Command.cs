/*
 * Two-byte command message: a CommandType byte followed by an option byte.
 */
namespace SerialCommunication.Protocol {
    public class Command : ISerializable {
        public CommandType commandType;
        public byte option;

        public Command() {
        }
        public static int size = 2;

        public int getSize()
        {
            return size;
        }

        /// <summary>
        /// Returns null unless the array is exactly 2 bytes. The first byte is cast to CommandType
        /// without a range check, so an unknown code becomes an undefined enum value rather than an
        /// error.
        /// </summary>
        public static Command parse(byte[] dataArray) {
            if (dataArray.Length != size)
                return null;
            Command decodeData = new Command();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.commandType = (CommandType)dataExtractor.getByte();
            decodeData.option = dataExtractor.getByte();
            return decodeData;
        }

        /// <summary>
        /// The enum is narrowed to a byte, so only its low eight bits are sent.
        /// </summary>
        public byte[] ToArray() {
            byte[] dataArray = new byte[size];
            Serializer dataSerializer = new Serializer();
            dataSerializer.add(ref dataArray, (byte)commandType);
            dataSerializer.add(ref dataArray, option);
            return dataArray;
        }
    }
}
