namespace jalriNor.Legion.UI
{
	/// <summary>
	/// A dialog: it shows over the panel under it, which stays as it is (panels only transition against panels).
	/// </summary>
	public abstract class AbsNGUIDialogState : AbsNGUIState
	{
	}
}
