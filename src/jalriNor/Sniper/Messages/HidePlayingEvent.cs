namespace jalriNor.Sniper.Messages
{
	/// <summary>Hides the playing panel; posted by cut-scene code outside this slice.</summary>
	public class HidePlayingEvent
	{
	}
}
