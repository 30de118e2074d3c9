/*
 * Game modes None, Drive and Flight; GameMode_Max equals three.
 */
namespace Global
{
	public enum GameMode
	{
		Game_None,
		Game_Drive,
		Game_Flight,
		GameMode_Max
	}
}
