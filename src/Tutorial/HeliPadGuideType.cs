namespace Tutorial
{
	/// <summary>
	/// The arrow HeliPadGuide shows toward the landing pad; GUIDE_NONE shows none.
	/// </summary>
	public enum HeliPadGuideType
	{
		GUIDE_NONE = 0,
		GUIDE_FRONT,
		GUIDE_BACK,
		GUIDE_LEFT,
		GUIDE_RIGHT,
		GUIDE_UP,
		GUIDE_DOWN
	}
}
