using jalriNor.Excel;

/// <summary>
/// The weapon screen; it keeps the weapon it was opened with. Its content is outside this slice.
/// </summary>
public class WeaponSelectState : AbsSniperPanelState
{
	public WeaponInfo weaponInfo;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			weaponInfo = (WeaponInfo)messages[0];
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
