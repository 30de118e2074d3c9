namespace SerialCommunication.Protocol.Button
{
	/// <summary>
	/// Button codes; the wire carries them in a 16-bit field, so they are compared as ushort.
	/// </summary>
	public enum Select : byte
	{
		None,

		A,
		B,
		Start,
	}

	public enum Event : byte
	{
		None,

		Down,
		Press,
		Up,
	}
}
