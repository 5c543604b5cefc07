namespace AD
{
	public enum Status { init, ready, play, complete, close, failed }
}
