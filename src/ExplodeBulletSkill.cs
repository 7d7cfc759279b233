using jalriNor.Sniper.Core;

/// <summary>Exploding bullets (item04) for a while: a shot kills everyone near where it hits.</summary>
public class ExplodeBulletSkill : AbsSkill
{
	protected override string ItemId
	{
		get { return "item04"; }
	}

	protected override void Switch(bool on)
	{
		player.gun.isExplode = on;
	}
}
