namespace jalriNor.Net
{
	/// <summary>
	/// One bundle download, as DownloadManager hands it out.
	/// </summary>
	public interface IDownloader
	{
		string Id { get; }
		State CurrentState { get; }
		long TotalSize { get; }
		long CurrentSize { get; }
	}
}
