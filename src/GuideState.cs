using jalriNor.Excel;

/// <summary>
/// The guide popup; it keeps the guide it was opened with. Its content is outside this slice.
/// </summary>
public class GuideState : AbsSniperDialogState
{
	public GuideInfo guideInfo;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			guideInfo = (GuideInfo)messages[0];
		}
	}
}
