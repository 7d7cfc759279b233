namespace jalriNor.Sniper.Messages
{
	/// <summary>Posted when a shot hits a head.</summary>
	public class HeadShotEvent
	{
	}
}
