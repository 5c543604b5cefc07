/*
 * On Awake, rescales the main camera's orthographic size by the ratio of a fixed base aspect to
 * the screen's width/height aspect.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {

		void Awake () 
		{
        float baseScale = 0.5633803f;
        float windowSize = Screen.width / (float)Screen.height;  //実機スクリーンサイズ
        float devicescale = windowSize / baseScale ;           //実機スケール　÷　ベース
            // Equals baseScale / windowSize, so a screen wider than the base aspect gets a zoom
            // below 1 and a smaller orthographic size.
            float cameraZoom = 1.0f / devicescale;
        Camera camera = Camera.main;
        // Multiplies the existing size, so the inspector value acts as the size at the base
        // aspect.
        camera.orthographicSize = camera.orthographicSize*cameraZoom;
		}
	}
