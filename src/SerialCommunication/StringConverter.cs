namespace SerialCommunication
{
    public class StringConverter
    {
        public StringConverter()
        {

        }

        /// <summary>
        /// Hex code from byte array
        /// </summary>
        /// <param name="dataBlock"></param>
        /// <returns></returns>
        public static string toHexString(byte[] dataBlock)
        {
            var sb = new System.Text.StringBuilder();

            foreach (byte hex in dataBlock)
            {
                // Each byte becomes two uppercase hex digits and a space; the trailing space is
                // removed below.
                sb.Append(string.Format("{0:X2} ", hex));
            }

            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Hex code from ushort
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string toHexString(ushort data)
        {
            var bytes = new byte[2];
            var serialize = new Serializer();

            serialize.add(ref bytes, data);

            // Bytes come out low first, so 0x1234 prints as "34 12".
            return toHexString(bytes);
        }

        /// <summary>
        /// Hex code from byte array
        /// </summary>
        /// <param name="dataBlock"></param>
        /// <returns></returns>
        public static string toAddressString(byte[] dataBlock)
        {
            var sb = new System.Text.StringBuilder();

            foreach (byte hex in dataBlock)
            {
                sb.Insert(0, string.Format("{0:X2}:", hex));
            }

            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }
    }
}
