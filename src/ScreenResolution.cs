using UnityEngine;

/// <summary>
/// Letterboxes or pillarboxes the camera so its viewport keeps a 16:9 shape, computed once in Awake
/// from the screen size at that moment.
/// </summary>
public class ScreenResolution : MonoBehaviour {
	private float targetW = 16.0F;
	private float targetH = 9.0F;

	void Awake() {
		UpdateResolution ();
	}

	void UpdateResolution() {
		// calc metric
		float targetAspect = targetW / targetH;
		float windowAspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = windowAspect / targetAspect;
		
		// log for debug
		Debug.Log ("targetaspect: " + targetAspect);
		Debug.Log ("windowaspect: " + windowAspect);
		Debug.Log ("scaleheight: " + scaleheight);

		// force new size
		Camera camera = GetComponent<Camera> ();

		// Example: a 4:3 window gives 1.333/1.778 = 0.75. The viewport is then 75% tall with bars
		// of 0.125 above and below.
		if (scaleheight < 1.0) {
			Rect rect = camera.rect;

			rect.width = 1.0F;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			camera.rect = rect;
		} else {
			// Example: a 21:9 window gives 1.3125, so the viewport is 0.762 wide and centred at x
			// 0.119.
			float scalewidth = 1.0f / scaleheight;

			Rect rect = camera.rect;

			rect.width = scalewidth;
			rect.height = 1.0F;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;

			camera.rect = rect;
		}
	}
}
