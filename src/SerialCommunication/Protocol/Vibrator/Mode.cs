namespace SerialCommunication.Protocol.Vibrator
{
	public enum Mode : byte
	{
		None,
	}
}
