/*
 * ScriptableObject holding the app title plus share, store, Twitter and ad network strings.
 */
using UnityEngine;

public class AppLink : ScriptableObject
{
	public string appTitle;
	public string shareLink;
	public string storeLinkForAndroid;
	public string storeLinkForiOS;
	public string twitterLink;
	public string tTAdNet;

	const string AssetPath = "Assets/-AppLink.asset";

	public static void Setup(ref AppLink app_link)
	{
	}

	public static AppLink Setup()
	{
		// This overload returns null to every caller.
		return null;
	}
}
