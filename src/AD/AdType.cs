namespace AD
{
	public enum AdType { banner, rectangle, interstitial }
}
