/// <summary>
/// The weapon types screen. Its content is outside this slice, so what it is opened with goes unused.
/// </summary>
public class WeaponTypeState : AbsSniperPanelState
{
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
