using jalriNor.Excel;

/// <summary>
/// The paint screen; it keeps the weapon it was opened with. Its content is outside this slice.
/// </summary>
public class PaintSelectState : AbsSniperPanelState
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
