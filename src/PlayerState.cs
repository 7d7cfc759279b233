/// <summary>
/// The player's states; each runs the gun's coroutine of the same name (Fire runs UseC).
/// </summary>
public enum PlayerState
{
	Idle,
	Aim,
	Fire,
	Reload,
}
