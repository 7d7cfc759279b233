/// <summary>
/// The weapon types screen; it keeps the gun type it was opened with (0 when none). Its content is outside this slice.
/// </summary>
public class WeaponTypeState : AbsSniperPanelState
{
	public int gunType;

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			gunType = (int)messages[0];
		}
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
