using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シェアボタン: opens Twitter's tweet page in the device's browser
/// </summary>
public class Twitter : MonoBehaviour
{
	private string message;
	private string image_path;		// the web page cannot attach it

	public void SetMessage(string message, string image_path)
	{
		this.message = message;
		this.image_path = image_path;
	}

	public void PushShare()
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(message ?? ""));
	}

	void OnEnable()
	{
		GetComponent<Button>().onClick.AddListener(PushShare);
	}

	void OnDisable()
	{
		GetComponent<Button>().onClick.RemoveListener(PushShare);
	}
}
