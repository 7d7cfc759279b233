using System;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion.UI;

/// <summary>
/// The weapon shown on the main menu: its name and stats, and its model under the GunCamera for the preview.
/// </summary>
public class WeaponDetailHolder : NGUICompHolder
{
	/// <summary>The detail scene's object, when there is one; WeaponTextureHolder's drag checks it.</summary>
	public static GameObject sSceneManGo;
	public static WeaponInfo sWeaponInfo;

	private GameObject gunGo;

	public WeaponDetailHolder(Type stateType, string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
		: base(prefabName, relativeOffset, relativeSize)
	{
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		WeaponInfo weaponInfo = (WeaponInfo)messages[0];
		sWeaponInfo = weaponInfo;

		GetComponent<UILabel>("main_weapon_name").text = weaponInfo.name;
		GetComponent<UILabel>("main_weapon_damage").text = weaponInfo.GetDamageCurrent().ToString();
		GetComponent<UILabel>("main_weapon_reload").text = weaponInfo.GetReloadCurrent().ToString();
		GetComponent<UILabel>("main_weapon_zoom").text = weaponInfo.GetZoomCurrent().ToString();
		GetComponent<UILabel>("main_weapon_stability").text = weaponInfo.GetStabilityCurrent().ToString();
		GetComponent<UILabel>("main_weapon_cart").text = weaponInfo.GetCartCurrent().ToString();

		if (gunGo != null)
		{
			UnityEngine.Object.Destroy(gunGo);
			gunGo = null;
		}
		weaponInfo.LoadWeapon(gun =>
		{
			// A model that came too late for the weapon now shown is dropped.
			if (gun == null || sWeaponInfo != weaponInfo)
			{
				if (gun != null)
				{
					UnityEngine.Object.Destroy(gun.gameObject);
				}
				return;
			}
			gunGo = gun.gameObject;
			gunGo.transform.parent = GunCamera.Instance.GunRoot;
			gunGo.transform.localPosition = Vector3.zero;
			gunGo.transform.localEulerAngles = Vector3.zero;
		});
	}
}
