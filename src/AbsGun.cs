using UnityEngine;
using jalriNor.Excel;

/// <summary>
/// A gun model with its weapon data (the root component of the weapon_all prefabs) and its magazine.
/// </summary>
public class AbsGun : MonoBehaviour
{
	public WeaponInfo weaponInfo;

	// Bullets left in the magazine.
	public int current_cart;

	/// <summary>Readies the gun with a full magazine. partName: the part shown on its own, if any.</summary>
	public virtual void Init(string partName = "")
	{
		current_cart = weaponInfo.GetCartCurrent();
	}

	public bool IsFull()
	{
		return current_cart >= weaponInfo.GetCartCurrent();
	}
}
