namespace AD
{
	public interface IAdMobView : IAdView
	{
	}
}
