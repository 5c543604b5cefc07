// Stand-in for the Unity engine (part 4: textures, sprites, fonts and the screen that ReadPixels
// reads), for running the game outside Unity. Pixels are real: 8 bits a channel, bottom row first as
// in Unity; PNG and JPEG go through StbImageSharp and StbImageWriteSharp.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, ETC2_RGB = 45 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width => 0;
		public virtual int height => 0;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		int w, h;
		byte[] data;	// RGBA, bottom row first

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.format = format;
			Alloc(width, height);
		}

		public TextureFormat format { get; private set; }
		public override int width => w;
		public override int height => h;
		bool Opaque => format == TextureFormat.RGB24 || format == TextureFormat.ETC2_RGB;

		void Alloc(int width, int height)
		{
			w = Math.Max(width, 0);
			h = Math.Max(height, 0);
			data = new byte[w * h * 4];
			if (Opaque)
				for (int i = 3; i < data.Length; i += 4)
					data[i] = 255;
		}

		Color Get(int i) => new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);

		void Put(int i, Color c)
		{
			static byte B(float v) => (byte)MathF.Round(Mathf.Clamp01(v) * 255f);
			data[i] = B(c.r);
			data[i + 1] = B(c.g);
			data[i + 2] = B(c.b);
			data[i + 3] = Opaque ? (byte)255 : B(c.a);
		}

		/// <summary>
		/// Outside the texture, wraps or clamps as wrapMode says.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0)
				return Color.clear;
			if (wrapMode == TextureWrapMode.Repeat) {
				x = (x % w + w) % w;
				y = (y % h + h) % h;
			}
			return Get((Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)) * 4);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				Put((y * w + x) * 4, color);
		}

		/// <summary>
		/// Row by row from the bottom one.
		/// </summary>
		public Color[] GetPixels()
		{
			var pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Get(i * 4);
			return pixels;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != w * h)
				throw new ArgumentException("SetPixels: the array holds " + (colors?.Length ?? 0) + " colors, the texture " + w * h + " pixels.");
			for (int i = 0; i < colors.Length; i++)
				Put(i * 4, colors[i]);
		}

		/// <summary>
		/// A new size; the content is cleared.
		/// </summary>
		public bool Resize(int width, int height)
		{
			Alloc(width, height);
			return true;
		}

		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		/// <summary>
		/// Copies a rectangle of the screen (origin bottom-left, in pixels) into the texture at
		/// (destX, destY). The screen is what the stand-in draws: on black, the texture of every
		/// active RawImage over its rectangle, in hierarchy order, nearest-neighbour, tinted by its color.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
			var screen = Enumerable.Repeat(Color.black, Math.Max(sw * sh, 0)).ToArray();
			var corners = new Vector3[4];
			foreach (var g in Engine.InHierarchyOrder()) {
				foreach (var image in g.components.OfType<UI.RawImage>()) {
					if (!image.isActiveAndEnabled || image.texture is not Texture2D tex || tex == null || tex.w == 0 || tex.h == 0)
						continue;
					image.rectTransform.GetWorldCorners(corners);
					float x0 = corners[0].x, y0 = corners[0].y, rw = corners[2].x - x0, rh = corners[2].y - y0;
					for (int y = 0; y < sh && rw > 0 && rh > 0; y++) {
						float v = (sy + y + 0.5f - y0) / rh;
						if (v < 0 || v >= 1 || sy + y < 0 || sy + y >= Screen.height)
							continue;
						for (int x = 0; x < sw; x++) {
							float u = (sx + x + 0.5f - x0) / rw;
							if (u < 0 || u >= 1 || sx + x < 0 || sx + x >= Screen.width)
								continue;
							var c = tex.GetPixel((int)(u * tex.w), (int)(v * tex.h)) * image.color;
							var d = screen[y * sw + x];
							screen[y * sw + x] = new Color(d.r + (c.r - d.r) * c.a, d.g + (c.g - d.g) * c.a, d.b + (c.b - d.b) * c.a, 1);
						}
					}
				}
			}
			for (int y = 0; y < sh; y++)
				for (int x = 0; x < sw; x++)
					SetPixel(destX + x, destY + y, screen[y * sw + x]);
		}

		/// <summary>
		/// Decodes PNG or JPEG bytes, taking the image's size.
		/// </summary>
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0)
				return false;
			ImageResult image;
			try {
				image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception) {
				return false;
			}
			format = TextureFormat.RGBA32;
			w = image.Width;
			h = image.Height;
			data = Flip(image.Data, w, h);
			return true;
		}

		public byte[] EncodeToPNG()
		{
			using var stream = new MemoryStream();
			new ImageWriter().WritePng(Flip(data, w, h), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}

		/// <summary>
		/// Top row first to bottom row first, and back.
		/// </summary>
		static byte[] Flip(byte[] rgba, int width, int height)
		{
			var flipped = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				Array.Copy(rgba, y * width * 4, flipped, (height - 1 - y) * width * 4, width * 4);
			return flipped;
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }	// in pixels, as in Unity

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
	}

	public class Font : Object { }
}
