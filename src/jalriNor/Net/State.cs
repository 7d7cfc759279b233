namespace jalriNor.Net
{
	/// <summary>
	/// State of one bundle download.
	/// </summary>
	public enum State
	{
		Downloading,
		Completed,
		Failed
	}
}
