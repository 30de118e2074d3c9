/*
 * Control input kinds; ControlType_Max equals three, their count.
 */
namespace Global
{
	public enum ControllerType
	{
		ControlType_Keybord,
		ControlType_DroneFighter,
		ControlType_Touch,
		ControlType_Max
	}
}
