namespace jalriNor.Sniper.Messages
{
	/// <summary>A ball went out of the pitch; posted by ball code outside this slice.</summary>
	public class SoccerOutEvent
	{
	}
}
