/*
 * Camera choices; Camera_Max equals two, the count before it.
 */
namespace Global
{
	public enum CameraType
	{
		Camera_First,
		Camera_Third,
		Camera_Max
	}
}
