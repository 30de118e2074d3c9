/*
 * Decodes monitoring packets in which a fixed 6-byte block gives a system time, an element type
 * and a start slot, followed by a variable run of values. parse does not keep the values on the
 * returned object. It writes them, widened to double, into a static 18-slot list that every
 * Monitor shares, so successive packets can fill different slots, and readers take the values from
 * Monitor.listData. Slots that a packet does not cover keep whatever an earlier packet wrote.
 */
using System.Collections.Generic;

namespace SerialCommunication.Protocol {
    /// <summary>
    /// 모니터링 DATA 형태.<br />
    /// 체크섬을 포함한 Header(7 bytes)<br />
    /// [x*4]시스템 시간<br />
    /// [x]데이터 형식<br />
    /// [x]첫 인덱스<br />
    /// [x*?] 데이터
    /// </summary>
    public class Monitor {
        public uint systemTime { get; set; }
        public MonitorDataType dataType { get; set; }
        public byte index { get; set; }
        /// <summary>
        /// Shared by every instance and every call; it stays null until the first parse fills it
        /// with 18 zeros.
        /// </summary>
        public static List<double> listData { get; set; } // 18 is MAX value to send
        /// <summary>
        /// Counts only the fixed part: 4 bytes of time plus 1 type byte and 1 index byte = 6.
        /// </summary>
        public static int size = sizeof(uint) + 1 + 1;
        public Monitor() {
        }

        public int getSize() {
            return size;
        }

        public static Monitor parse(byte[] dataArray) {
            // Shorter arrays are rejected, while longer ones are accepted because the extra bytes
            // carry the values.
            if (dataArray.Length < size)
                return null;
            Monitor decodeData = new Monitor();
            Extractor dataExtractor = new Extractor(dataArray);
            decodeData.systemTime = dataExtractor.getUInt32();
            decodeData.dataType = (MonitorDataType)dataExtractor.getByte();
            decodeData.index = dataExtractor.getByte();
            // Bytes after the fixed part. Each case divides this by its element width and drops
            // any remainder, so the reads below never run past the array.
            int dataLength = dataArray.Length - size;
            if (listData == null) {
                listData = new List<double>(18);
                for (int i = 0; i < 18; i++)
                    listData.Add(0);
            }
            // Each case stores count = dataLength / width values into slots index, index+1, and so
            // on, stopping at slot 17. Example: a 14-byte S16 packet with index 3 has dataLength
            // 8, so four Int16 values fill slots 3-6. With index 16, only slots 16 and 17 are
            // written and the rest of the payload is ignored. An index of 18 or more, or an
            // unrecognized type, updates nothing, but the header is still returned.
            switch (decodeData.dataType) {
                case MonitorDataType.U8:
                    for (int i = dataLength, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getByte();
                    }
                    break;
                case MonitorDataType.S8:
                    for (int i = dataLength, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getSByte();
                    }
                    break;
                case MonitorDataType.U16:
                    for (int i = dataLength / 2, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getUInt16();
                    }
                    break;
                case MonitorDataType.S16:
                    for (int i = dataLength / 2, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getInt16();
                    }
                    break;
                case MonitorDataType.U32:
                    for (int i = dataLength / 4, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getUInt32();
                    }
                    break;
                case MonitorDataType.S32:
                    for (int i = dataLength / 4, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getInt32();
                    }
                    break;
                case MonitorDataType.U64:
                    for (int i = dataLength / 8, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getUInt64();
                    }
                    break;
                case MonitorDataType.S64:
                    for (int i = dataLength / 8, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getInt64();
                    }
                    break;
                case MonitorDataType.F32:
                    for (int i = dataLength / 4, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getFloat32();
                    }
                    break;
                case MonitorDataType.F64:
                    for (int i = dataLength / 8, j = decodeData.index;
                        j < decodeData.index + i && j < 18; j++) {
                        listData[j] = dataExtractor.getDouble64();
                    }
                    break;
            }
            return decodeData;
        }
    }
}
