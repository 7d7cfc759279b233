/// <summary>
/// The weapon upgrade screen. Its content is outside this slice, so what it is opened with goes unused.
/// </summary>
public class WeaponUpgradeState : AbsSniperPanelState
{
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
