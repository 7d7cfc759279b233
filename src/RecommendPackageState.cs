using jalriNor.Excel;

/// <summary>
/// The package offer popup; it keeps the offer it was opened with. Its content is outside this slice.
/// </summary>
public class RecommendPackageState : AbsSniperDialogState
{
	public LtoInfo ltoInfo;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			ltoInfo = (LtoInfo)messages[0];
		}
	}
}
