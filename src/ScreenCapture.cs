using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 画面の一部をPNGで保存
/// </summary>
public class ScreenCapture : MonoBehaviour
{
	/// <summary>
	/// Once the frame has ended, writes the screen's rect as PNG at path and calls back with the path.
	/// </summary>
	public void Capture(string path, Rect rect, System.Action<string> callback)
	{
		StartCoroutine(Shot(path, rect, callback));
	}

	IEnumerator Shot(string path, Rect rect, System.Action<string> callback)
	{
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();
		byte[] png = tex.EncodeToPNG();
		Destroy(tex);

		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, png);

		callback(path);
	}
}
