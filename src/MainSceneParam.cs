using jalriNor.Excel;

/// <summary>
/// What the Main scene opens when it loads (Global.OnLevelWasLoaded): nextState 1 main menu, 2 mission screen
/// with missionInfo, 3 gold shop, 4 weapon types with gunType, 5 VIP page, 6 festival screen.
/// </summary>
public class MainSceneParam
{
	public int nextState;
	public MissionInfo missionInfo;
	public int gunType;
}
