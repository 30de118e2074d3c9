/*
 * Lists the camera views FirstView and ThirdView; CameraView_Max ends the list.
 */
namespace Cam
{
	public enum CameraView
	{
		FirstView,
		ThirdView,
		CameraView_Max
	}
}
