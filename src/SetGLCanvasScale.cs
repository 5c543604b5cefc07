/*
 * On Start, sets the CanvasScaler to scale with screen size, fully matching height. The reference
 * resolution is the device pixel size divided by its density.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGLCanvasScale : MonoBehaviour
{
	public CanvasScaler canvas;

	void Start()
	{
		canvas.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		canvas.matchWidthOrHeight = 1;
		// For example, 1080x1920 pixels at density 3 gives a 360x640 reference resolution.
		canvas.referenceResolution = new Vector2(DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.Density,
			DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.Density);
		Debug.Log(string.Format("Canvas Scaler X:{0} Y:{1}", canvas.referenceResolution.x, canvas.referenceResolution.y));
	}
}
