namespace AD
{
	/// <summary>
	/// Every ad object; AdManager keeps them in one list.
	/// </summary>
	public interface IAdView
	{
	}
}
