namespace AD
{
	public interface IAdGen : IAdView
	{
	}
}
