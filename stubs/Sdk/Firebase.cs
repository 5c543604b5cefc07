// Stand-in for Firebase Analytics and Cloud Messaging: prints each event and parameter while
// collection is enabled; no token or message ever arrives.
using System;
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		/// <summary>
		/// Starts false, so nothing is printed until SetAnalyticsCollectionEnabled(true), unlike
		/// Firebase, where collection is on by default.
		/// </summary>
		static bool collecting;

		public static void SetAnalyticsCollectionEnabled(bool enabled) { collecting = enabled; }

		static void Print(string text) { if (collecting) Debug.Log("[Analytics] " + text); }

		public static void LogEvent(string name) { Print(name); }
		public static void LogEvent(string name, string parameterName, string value) { Print(name + " " + parameterName + "=" + value); }
		public static void LogEvent(string name, string parameterName, int value) { Print(name + " " + parameterName + "=" + value); }
		public static void LogEvent(string name, string parameterName, long value) { Print(name + " " + parameterName + "=" + value); }
		public static void LogEvent(string name, string parameterName, double value) { Print(name + " " + parameterName + "=" + value); }
		public static void SetCurrentScreen(string screenName, string screenClass) { Print("screen " + screenName + " (" + screenClass + ")"); }
	}
}

namespace Firebase.Messaging
{
	public class TokenReceivedEventArgs : EventArgs { }
	public class MessageReceivedEventArgs : EventArgs { }

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
