/// <summary>
/// MainSceneParam.nextState values: 1 the main menu, 2 the mission screen with the mission.
/// </summary>
public enum SceneStates
{
	Menu = 1,
	SubMenu = 2,
	Lobby = 1,
}
