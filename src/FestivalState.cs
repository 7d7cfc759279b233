using jalriNor.Excel;

/// <summary>
/// The festival screen; it keeps the festival it was opened with. Its content is outside this slice.
/// </summary>
public class FestivalState : AbsSniperPanelState
{
	public FestivalInfo festivalInfo;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			festivalInfo = (FestivalInfo)messages[0];
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
