using jalriNor.Excel;

/// <summary>
/// The weapon upgrade screen; it keeps the weapon it was opened with and the part, when one is named. Its
/// content is outside this slice.
/// </summary>
public class WeaponUpgradeState : AbsSniperPanelState
{
	public WeaponInfo weaponInfo;
	public string partName;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			weaponInfo = (WeaponInfo)messages[0];
			partName = messages.Length > 1 ? (string)messages[1] : null;
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
