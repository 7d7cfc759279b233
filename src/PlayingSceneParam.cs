using jalriNor.Excel;

/// <summary>
/// The mission that the Playing scene plays.
/// </summary>
public class PlayingSceneParam
{
	public MissionInfo missionInfo;
}
