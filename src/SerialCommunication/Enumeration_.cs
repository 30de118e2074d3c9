/*
 * State enums for serial work: frame sections, auto-connect steps, connection state and loading
 * state. Each is numbered from zero in declared order.
 */
namespace SerialCommunication
{
	public enum Section
	{
		Start,
		Header,
		Data,
		End
	}

	public enum StateAutoConnect
	{
		Ready,
		Start,
		Connect,
		CheckTarget,
		Transfer,
		Finish,
		Failure
	}
	
	public enum StateConnection
	{
        None,
		WaitingForConnection,
		Connected,
		Disconnected
	}

	public enum StateLoading
	{
		Ready,
		Receiving,
		Loaded,
		Failure
	}
}
