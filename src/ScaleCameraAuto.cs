/*
 * Once in Awake, shrinks the attached camera's viewport to a centred 16:9 area, adding bars top
 * and bottom or left and right.
 */
using UnityEngine;
 
public class ScaleCameraAuto : MonoBehaviour
{
	private void Awake()
	{
		float targetAspectRatio = 16f / 9f;
		float widthScreenSize = Screen.width;
		float heightScreenSize = Screen.height;
		// For a 2436x1125 screen, the ratio is computed from 2172x1062, giving about 1.15.
		if(Screen.width == 2436 && Screen.height == 1125) {
			widthScreenSize = 2172;
			heightScreenSize = 1062;
		}
		float currentAspectRatio = widthScreenSize / heightScreenSize;

		//Change the width will update the current camera rect
		float ratio = currentAspectRatio / targetAspectRatio;

		Camera camera = GetComponent<Camera>();
		// A ratio below 1 means the screen is taller than 16:9. For example, 1440x1080 gives ratio
		// 0.75, so height is 0.75 and y is 0.125.
		if (ratio < 1) {
			Rect rect_1 = camera.rect;
			rect_1.width = 1;
			rect_1.height = ratio;
			rect_1.x = 0;
			rect_1.y = (1 - ratio) / 2;
			camera.rect = rect_1;

		} else {
			// A ratio of 1 or more means wider. For example, 2400x1080 gives ratio 1.25, so width
			// is 0.8 and x is 0.1. Exactly 16:9 gives the full viewport.
			float width = 1/ratio;
			Rect rect_2 = camera.rect;
			rect_2.width = width;
			rect_2.height = 1;
			rect_2.x = (1 - width) / 2;
			rect_2.y = 0;
			camera.rect = rect_2;
		}
	
		// For the same 2436x1125 screen, width is then forced to 0.82, while x keeps the centred
		// offset of about 0.065 taken from 1/ratio.
		if(Screen.width == 2436 && Screen.height == 1125) {
			
			float width = 1 / ratio;
			Rect rect_2 = camera.rect;
			rect_2.width = 0.82f;
			rect_2.height = 1;
			rect_2.x = (1 - width) / 2;
			rect_2.y = 0;
			camera.rect = rect_2;
		}
	}


}
