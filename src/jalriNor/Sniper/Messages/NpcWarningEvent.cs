namespace jalriNor.Sniper.Messages
{
	/// <summary>
	/// Shows (show) or hides an NPC's warning with its text; posted by NPC code outside this slice. id tells
	/// the NPCs apart.
	/// </summary>
	public class NpcWarningEvent
	{
		public string id;
		public string content;
		public bool show;
	}
}
