using jalriNor.Sniper.Core;

/// <summary>Eagle eye (item06) for a while: the zoom magnifies twice as much.</summary>
public class EagleEyeSkill : AbsSkill
{
	protected override string ItemId
	{
		get { return "item06"; }
	}

	protected override void Switch(bool on)
	{
		player.eagleEye = on;
	}
}
