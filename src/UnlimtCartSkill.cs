using jalriNor.Sniper.Core;

/// <summary>Unlimited magazine (item05): the magazine is full and shots take no bullet for a while.</summary>
public class UnlimtCartSkill : AbsSkill
{
	protected override string ItemId
	{
		get { return "item05"; }
	}

	protected override void Switch(bool on)
	{
		AbsGunPlayer gun = player.gun;
		gun.isUnlimit = on;
		gun.current_cart = gun.weaponInfo.GetCartCurrent();
		gun.UIZoom.UpdateCart(gun.current_cart, gun.weaponInfo.GetCartCurrent(), on);
	}
}
