/*
 * Plain settings object for one Android notification: id, delay, texts, icons and alert options.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;

		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;

		/// <summary>
		/// Sound, vibration and light all default to on.
		/// </summary>
		public bool Sound = true;
		public bool Vibrate = true;
		public bool Light = true;
	}
}
