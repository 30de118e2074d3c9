namespace SerialCommunication.Protocol.Modes
{
	public enum Vehicle : byte
	{
		None,
	}

	public enum System : byte
	{
		None,
	}

	public enum Flight : byte
	{
		None,
	}

	public enum Drive : byte
	{
		None,
	}
}
