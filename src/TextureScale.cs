using System;
using UnityEngine;

/// <summary>
/// テクスチャの拡大縮小
/// </summary>
public class TextureScale
{
	/// <summary>
	/// Resizes tex in place, each new pixel blended from the four source pixels around its centre.
	/// </summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		newWidth = Math.Max(newWidth, 1);
		newHeight = Math.Max(newHeight, 1);
		int w = tex.width, h = tex.height;
		Color[] src = tex.GetPixels();
		Color[] dst = new Color[newWidth * newHeight];

		for (int y = 0 ; y < newHeight ; y++) {
			float fy = Math.Clamp((y + 0.5f) * h / newHeight - 0.5f, 0, h - 1);
			int y0 = (int)fy, y1 = Math.Min(y0 + 1, h - 1);
			for (int x = 0 ; x < newWidth ; x++) {
				float fx = Math.Clamp((x + 0.5f) * w / newWidth - 0.5f, 0, w - 1);
				int x0 = (int)fx, x1 = Math.Min(x0 + 1, w - 1);
				Color top = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
				Color bottom = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
				dst[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
			}
		}

		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
