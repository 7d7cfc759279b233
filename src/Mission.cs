/// <summary>Mission kinds: Daily is a MissionInfo.type, EventMission a MissionInfo.mission_group.</summary>
public static class Mission
{
	public const int Daily = 4;
	public const int EventMission = 2;
}
