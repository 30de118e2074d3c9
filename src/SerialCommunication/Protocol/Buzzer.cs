namespace SerialCommunication.Protocol.Buzzer
{
	public enum Mode : byte
	{
		None,
	}
}
