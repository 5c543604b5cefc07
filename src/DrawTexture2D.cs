using System;
using UnityEngine;

/// <summary>
/// テクスチャへの描画: Begin takes the pixels, End puts them back and applies.
/// </summary>
public class DrawTexture2D
{
	Texture2D texture;
	Color[] pixels;
	int width;
	int height;

	public void Begin(Texture2D texture)
	{
		this.texture = texture;
		width = texture.width;
		height = texture.height;
		pixels = texture.GetPixels();
	}

	/// <summary>
	/// A round brush of diameter size at every pixel step from (x0, y0) to (x1, y1); a zero-length
	/// line leaves one dot.
	/// </summary>
	public void DrawLine(int x0, int y0, int x1, int y1, Color color, int size)
	{
		int steps = Math.Max(Math.Abs(x1 - x0), Math.Abs(y1 - y0));
		for (int i = 0 ; i <= steps ; i++) {
			float t = steps == 0 ? 0 : (float)i / steps;
			Dot((int)Math.Round(x0 + (x1 - x0) * t), (int)Math.Round(y0 + (y1 - y0) * t), color, size);
		}
	}

	void Dot(int cx, int cy, Color color, int size)
	{
		size = Math.Max(size, 1);
		float r = size / 2f;
		float off = size % 2 == 0 ? 0.5f : 0f;		// an even size is centred between pixels
		int ri = (int)Math.Ceiling(r);
		for (int y = Math.Max(cy - ri, 0) ; y <= Math.Min(cy + ri, height - 1) ; y++) {
			for (int x = Math.Max(cx - ri, 0) ; x <= Math.Min(cx + ri, width - 1) ; x++) {
				float dx = x - cx + off, dy = y - cy + off;
				if (dx * dx + dy * dy <= r * r)
					pixels[y * width + x] = color;
			}
		}
	}

	public void Clear(Color color)
	{
		for (int i = 0 ; i < pixels.Length ; i++)
			pixels[i] = color;
	}

	public void End()
	{
		texture.SetPixels(pixels);
		texture.Apply();
	}
}
