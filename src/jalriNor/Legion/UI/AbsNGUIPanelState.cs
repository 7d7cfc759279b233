namespace jalriNor.Legion.UI
{
	/// <summary>
	/// A full-screen state: it replaces the panel before it.
	/// </summary>
	public abstract class AbsNGUIPanelState : AbsNGUIState
	{
	}
}
