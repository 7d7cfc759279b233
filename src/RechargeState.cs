/*
 * Shows a dialog for a weapon whose paint needs recharging. Reset takes the weapon from the first
 * message, looks up its paint and shows that paint item's icon. Recharge closes the dialog and
 * opens paint selection for the weapon; later closes it and saves the paint with recharge off;
 * close only goes back.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public class RechargeState : AbsSniperDialogState
{
	public WeaponInfo weaponInfo;
	public PaintInfo paintInfo;

    public RechargeState()
        : base()
    { }

    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("recharge_01panel", new Vector2(0.5f, 0.52f), Vector2.one));
    }
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);

        // messages[0] must be a WeaponInfo, and the weapon must have a paint, because the paint's
        // ID is read directly.
        weaponInfo = (WeaponInfo)messages[0];
        paintInfo = GameData.Instance.GetPaintInfoByWeapon(weaponInfo.ID);

        ItemInfo paintItem = GameData.Instance.GetItemInfo(paintInfo.ID);
        NGUIRes.SetSprite(GetCompHolder("recharge_01panel").GetComponent<UISprite>("recharge_01_panel01/recharge_recommend02"), paintItem.icon);
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);

        switch (go.name)
        {
            case "recharge_01_close":
				Singleton<DoodleLegion>.Instance.UILast();
                break;
			case "recharge_01_rechargebtn":
				Singleton<DoodleLegion>.Instance.UILast();
				Singleton<DoodleLegion>.Instance.UINext<PaintSelectState>(weaponInfo);
				break;
			case "recharge_01_laterbtn":
				Singleton<DoodleLegion>.Instance.UILast();
				// The main menu offers this dialog only while recharge is set, so saving it as
				// false keeps the offer from appearing again.
				paintInfo.recharge = false;
                GameData.Instance.Update(paintInfo);
				break;
        }
    }
}
