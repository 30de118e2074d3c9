namespace SerialCommunication.Protocol.Motor
{
	public enum Direction : byte
	{
		None,
	}
}
