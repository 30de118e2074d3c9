/*
 * Protocol codes for serial messages. Command, data, device and event types carry explicit byte
 * values, so gaps between groups are intended. Coordinate, Direction, MonitorDataType and
 * SensorOrientation count from zero. Where an EndOfType member exists, it takes the value one past
 * the member before it, not the member count.
 */
namespace SerialCommunication.Protocol
{
	public enum CommandType
	{
		None					= 0x00,

		ModeVehicle				= 0x10,
		Coordinate				= 0x20,

		Trim					= 0x21,

		FlightEvent				= 0x22,
		DriveEvent				= 0x23,

		Stop					= 0x24,

		ClearTrim				= 0x50,
		ClearGyroBiasAndTrim	= 0x51,

		ClearCounter			= 0xa0,

		/// <summary>
		/// EndOfType is 0xa1, one past ClearCounter, so values below it include unused codes such
		/// as 0x30.
		/// </summary>
		EndOfType,
	}

	public enum Coordinate
	{
		None,

		World,
		Local,

		EndOfType,
	}

	public enum DataType
	{
		None					= 0x00,

		Ping					= 0x01,
		Ack						= 0x02,
		Error					= 0x03,
		Request					= 0x04,
		Message					= 0x05,

		/// <summary>
		/// The two reserved codes keep 0x06 and 0x07 taken, so Monitor starts at 0x08.
		/// </summary>
		Reserved_1				= 0x06,
		Reserved_2				= 0x07,

		Monitor					= 0x08,
		SystemCounter			= 0x09,
		Information				= 0x0a,

		UpdateLocation			= 0x0b,
		Update					= 0x0c,
		Encrypt					= 0x0d,

		Address					= 0x0e,
		Administrator			= 0x0f,

		Control					= 0x10,
		Command					= 0x11,

		LightManual				= 0x20,
		LightMode				= 0x21,
		LightModeCommand		= 0x22,
		LightModeCommandIr		= 0x23,
		LightModeColor			= 0x24,
		LightModeColorCommand	= 0x25,
		LightModeColorCommandIr	= 0x26,
		LightModeColors			= 0x27,
		LightModeColorsCommand	= 0x28,
		LightModeColorsCommandIr= 0x29,
		LightEvent				= 0x2a,
		LightEventCommand		= 0x2b,
		LightEventCommandIr		= 0x2c,
		LightEventColor			= 0x2d,
		LightEventColorCommand	= 0x2e,
		LightEventColorCommandIr= 0x2f,
		LightEventColors		= 0x30,
		LightEventColorsCommand	= 0x31,
		LightEventColorsCommandIr=0x32,

		/// <summary>
		/// LightModeDefaultColor sits at 0x33, right after the light event block that ends at 0x32.
		/// </summary>
		LightModeDefaultColor	= 0x33,

		State					= 0x40,
		Attitude				= 0x41,
		GyroBias				= 0x42,
		TrimAll					= 0x43,
		TrimFlight				= 0x44,
		TrimDrive				= 0x45,

		Imu						= 0x50,
		Pressure				= 0x51,
		Battery					= 0x52,
		IrRange					= 0x53,
		ImageFlow				= 0x54,
		CameraImage				= 0x55,

		Button					= 0x70,
		Joystick				= 0x71,

		Motor					= 0x80,
		MotorSingle				= 0x81,
		IrMessage				= 0x82,
		Buzzer					= 0x83,
		Vibrator				= 0x84,

		CountFlight				= 0x90,
		CountDrive				= 0x91,

		Pairing					= 0xa0,
		Rssi					= 0xa1,

		/// <summary>
		/// EndOfType is 0xa2, one past Rssi; codes such as 0x34 to 0x3f fall below it but name no
		/// member.
		/// </summary>
		EndOfType,
	}

	public enum DeviceType
	{
		None					= 0x00,

		DroneFighter			= 0x10,
		Controller				= 0x11,
		Link					= 0x12,
		Tester					= 0x13,
		Scratch					= 0x14,
		Entry					= 0x15,
		ByScratch				= 0x16,

		/// <summary>
		/// Broadcasting uses 0xFF, the largest byte value, well apart from the device codes 0x10 to
		/// 0x16.
		/// </summary>
		Broadcasting			= 0xFF
	}

	public enum Direction
	{
		None,

		Left,
		Front,
		Right,
		Rear,

		EndOfType
	}

	public enum DriveEvent
	{
		None					= 0x00,
		
		Stop					= 0x10,
		Shot					= 0x11,
		UnderAttack				= 0x12,

		EndOfType,
	}

	public enum FlightEvent
	{
		None					= 0x00,

		Stop					= 0x10,
		TakeOff					= 0x11,
		Landing					= 0x12,
		Reverse					= 0x13,
		FlipFront				= 0x14,
		FlipRear				= 0x15,
		FlipLeft				= 0x16,
		FlipRight				= 0x17,
		Shot					= 0x18,
		UnderAttack				= 0x19,
		/// <summary>
		/// ResetHeading jumps to 0xa0, so EndOfType here is 0xa1 and not one past UnderAttack.
		/// </summary>
		ResetHeading			= 0xa0,

		EndOfType,
	}

	/// <summary>
	/// Numbered 0 to 9: eight integer kinds, then F32 and F64.
	/// </summary>
	public enum MonitorDataType
	{
		U8,
		S8,
		U16,
		S16,
		U32,
		S32,
		U64,
		S64,
		F32,
		F64,
	}

	public enum SensorOrientation
	{
		None			= 0x00,

		Normal			= 0x01,
		ReverseStart	= 0x02,
		Reversed		= 0x03,
		
		EndOfType
	}
}
