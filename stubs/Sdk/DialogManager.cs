// Stand-in for the native dialog plugin (the device's dialog): prints the dialog and keeps its callback
// until player/ or a test answers it through Answer.
using System;
using UnityEngine;

public class DialogManager
{
	static DialogManager instance;
	public static DialogManager Instance { get { return instance ?? (instance = new DialogManager()); } }

	string decide = "OK", cancel = "Cancel", close = "Close";
	Action<bool> callback;

	public void SetLabel(string decide, string cancel, string close)
	{
		this.decide = decide;
		this.cancel = cancel;
		this.close = close;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		this.callback = callback;
		Debug.Log(string.Format("[Dialog] {0} / {1} [{2}] [{3}] [{4}]", title, message, decide, cancel, close));
	}

	// The stand-in's own: the player's answer, yes (decide) or no (cancel).
	public void Answer(bool yes)
	{
		if (callback == null) return;
		var c = callback;
		callback = null;
		Debug.Log("[Dialog] answer " + (yes ? decide : cancel));
		c(yes);
	}
}
