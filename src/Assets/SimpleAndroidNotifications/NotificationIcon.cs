namespace Assets.SimpleAndroidNotifications
{
	/// <summary>
	/// Small icon of a notification; no icon is chosen anywhere yet.
	/// </summary>
	public enum NotificationIcon
	{
	}
}
