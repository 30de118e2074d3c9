/*
 * Two enums: popup kinds and popup messages. Each ends with a _Max member whose value equals the
 * count of members before it.
 */
namespace Common
{
	public enum PopUpType
	{
		Popup_OK,
		Popup_YESNO,
		Popup_Auto,
		PopupType_Max,
	}

    public enum PopupMessage
    {
		FileNotFound,
		FailedLoadFile,
		FailedSaveFile,
		UnacceptableCharacters,
		PleaseInputFileName,
		WorkingBlock,
        FileSaved,
        DoYouWantToQuit,
        ChangeToDriveMode,
        ChangeToFlightMode,
        PopupMessage_Max,
    }   
}
