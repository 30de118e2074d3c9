using System;

namespace SerialCommunication
{
    namespace Protocol
    {
        /// <summary>
        /// Every frame starts with startCode1 then startCode2, which AvailableData checks for.
        /// </summary>
        public class DataModel
        {
			public const byte startCode1 = 0x0A;
			public const byte startCode2 = 0x55;

            public Header header;
            public byte[] data;
            public UInt16 crc16;

            public DataModel()
            {

            }
        }

		/// <summary>
		/// Header
		/// Length: 4bytes
		/// </summary>
		public class Header : ISerializable
		{
			/// <summary>
			/// The four header bytes are dataType, length, from and to, one byte each in that
			/// order.
			/// </summary>
			public static int size = 4;

			public Header()
			{
			}
			public Header(Protocol.DataType dataType)
			{
				this.dataType = dataType;
				// Length 0 means no payload follows; receivers skip such frames.
				this.length = 0;
				this.from = Protocol.DeviceType.Tester;
				this.to = Protocol.DeviceType.Broadcasting;
			}
			public Header(Protocol.DataType dataType, byte length)
			{
				this.dataType = dataType;
				this.length = length;
				this.from = Protocol.DeviceType.Tester;
				this.to = Protocol.DeviceType.Broadcasting;
			}
			public Header(Protocol.DataType dataType, byte length, Protocol.DeviceType from, Protocol.DeviceType to)
			{
				this.dataType = dataType;
				this.length = length;
				this.from = from;
				this.to = to;
			}

			/// <summary>
			/// On a wrong-sized buffer the fields keep their defaults, including length 0, which
			/// the receive path treats as empty.
			/// </summary>
			public Header(byte[] bytes)
			{
				if (bytes.Length != Header.size)
				{
					return;
				}
				var serializer = new Extractor(bytes);

				this.dataType = (Protocol.DataType)serializer.getByte();
				this.length = serializer.getByte();
				this.from = (Protocol.DeviceType)serializer.getByte();
				this.to = (Protocol.DeviceType)serializer.getByte();
			}

			public Protocol.DataType dataType
			{
				get;
				set;
			}
			public byte length
			{
				get;
				set;
			}
			public Protocol.DeviceType from
			{
				get;
				set;
			}
			public Protocol.DeviceType to
			{
				get;
				set;
			}

			public int getSize()
			{
				return Header.size;
			}
			public byte[] ToArray()
			{
				var bytes = new byte[Header.size];
				var serializer = new Serializer();

				serializer.add(ref bytes, (byte)this.dataType);
				serializer.add(ref bytes, this.length);
				serializer.add(ref bytes, (byte)this.from);
				serializer.add(ref bytes, (byte)this.to);

				return bytes;
			}
		}
	}
}
