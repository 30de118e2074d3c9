/*
 * Keeps an orthographic camera's framing across screen shapes. Start records the starting size,
 * aspect and position. Each frame the camera either rescales its size to hold the starting width
 * or keeps its size and shifts sideways, and adaptPosition picks which edge stays fixed.
 */
using UnityEngine;

public class cameraZoomController : MonoBehaviour {
	private Camera mCamera;
	private Vector3 cameraPos;
	private float defaultHeight;
	private float defaultAspectRatio;
	public bool maintainWidth = true;
	private float defaultWidth = 5.0f;

	[Range(-1, 1)]
	public int adaptPosition;

	// Use this for initialization
	void Start () {
		mCamera = GetComponent<Camera> ();
		cameraPos = mCamera.transform.position;
		defaultAspectRatio = mCamera.aspect;
		defaultHeight = mCamera.orthographicSize;
		defaultWidth = mCamera.aspect * mCamera.orthographicSize;
		cameraPos = mCamera.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (maintainWidth) {
			mCamera.orthographicSize = defaultWidth / mCamera.aspect;
			// Example: starting aspect 16:9 and size 5 give a half-width of 8.89, so at 4:3 the
			// size becomes 6.67. With adaptPosition 1 the camera drops 1.67, which keeps its top
			// edge at +5. A value of -1 keeps the bottom edge and 0 keeps the centre. The offset
			// is added to the position saved in Start, so it does not build up from frame to
			// frame.
			mCamera.transform.position = cameraPos + new Vector3(0.0f, adaptPosition * (defaultHeight - mCamera.orthographicSize), -10.0f);
		}
		else {
			mCamera.transform.position = cameraPos + new Vector3(adaptPosition * (defaultAspectRatio * mCamera.orthographicSize - mCamera.aspect * mCamera.orthographicSize), 0.0f, -10.0f);
		}
	}
}
