/*
 * Drone types; DroneMax follows the three members and equals three.
 */
namespace Global
{
	public enum DroneType
	{
		Lorvovan,
		LorvovanDrive,
		Lightrone,
		DroneMax
	}
}
