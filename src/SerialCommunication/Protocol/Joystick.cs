namespace SerialCommunication.Protocol.Joystick
{
	public enum Event : byte
	{
		None,
	}

	public enum Command : byte
	{
		None,
	}
}
