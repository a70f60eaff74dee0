using UnityEngine;

public class CameraSetup : MonoBehaviour {

	void Start() {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Set target resolution to design on       
		float targetWidth = 1920.0f;
		float targetHeight = 1080.0f;
		int pixelsPerUnit = 100;
		
		//Configure the Orthographic Size Of The Camera to fit all content into view
		float targetAspect = targetWidth / targetHeight;
		float windowAspect = (float)Screen.width / (float)Screen.height;
		
		// Wider screens keep the full 1080-pixel height (size 5.4); narrower ones grow the size to
		// keep the full width. Example: 4:3 gives 1.778/1.333 ≈ 1.33, size ≈ 7.2.
		if( windowAspect >= targetAspect ) {

			Camera.main.orthographicSize = targetHeight / 2f / pixelsPerUnit;
		}
		else {
			
			float constantWidthSize = targetAspect / windowAspect;
			Camera.main.orthographicSize = targetHeight / 2f / pixelsPerUnit * constantWidthSize;
		}
	}
}
