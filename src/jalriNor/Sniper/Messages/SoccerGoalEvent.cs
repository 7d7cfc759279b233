namespace jalriNor.Sniper.Messages
{
	/// <summary>A ball went into the goal; posted by ball code outside this slice.</summary>
	public class SoccerGoalEvent
	{
	}
}
