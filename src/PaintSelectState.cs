/// <summary>
/// The paint screen. Its content is outside this slice, so what it is opened with goes unused.
/// </summary>
public class PaintSelectState : AbsSniperPanelState
{
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
