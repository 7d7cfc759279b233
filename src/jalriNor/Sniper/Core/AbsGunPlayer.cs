using System.Collections;
using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// A gun in the player's hands: one coroutine per player state, one shot per UseC, the HUD's zoom part and
	/// the sway of its aim. The prefab's children "aim" and "fire" are the sight and the muzzle.
	/// </summary>
	public abstract class AbsGunPlayer : AbsGun
	{
		public UIZoom UIZoom;
		public AimCurve aimCurve = new AimCurve();
		// Shots take no bullet (UnlimtCartSkill).
		public bool isUnlimit;
		// Shots explode where they hit (ExplodeBulletSkill).
		public bool isExplode;
		public Transform aimTrans;
		public Transform fireTrans;

		public override void Init(string partName = "")
		{
			base.Init(partName);
			aimTrans = transform.Find("aim");
			fireTrans = transform.Find("fire");
		}

		/// <summary>How many times the damage a head shot does.</summary>
		public abstract float GetHeadShotScale();

		/// <summary>The steadiness of the aim from the weapon's stability: the sway is divided by it.</summary>
		public abstract float GetSta();

		/// <summary>The view turn for a drag delta, when zoomed in by fov (0 when not zoomed).</summary>
		public abstract Vector2 GetDelta(Vector2 delta, float fov);

		public abstract IEnumerator IdleC(AbsItem user);

		public abstract IEnumerator AimC(AbsItem user);

		public abstract IEnumerator ReloadC(AbsItem user);

		public abstract IEnumerator WalkC(AbsItem user);

		public abstract IEnumerator WalkDoneC(AbsItem user);

		public abstract void OnFire(AbsItem user, ShotInfo shotInfo);

		/// <summary>
		/// One shot: a bullet out of the magazine (unless unlimited) along the view, the hit applied, then OnFire.
		/// </summary>
		public virtual IEnumerator UseC(AbsItem user)
		{
			InputPlayerController player = user as InputPlayerController;
			if (!isUnlimit)
			{
				current_cart--;
			}
			ShotInfo shotInfo = null;
			RaycastHit hit;
			Transform view = player.realCamera.transform;
			if (Physics.Raycast(view.position, view.forward, out hit))
			{
				shotInfo = new ShotInfo();
				shotInfo.raycastHit = hit;
				Target.Shoot(this, hit);
			}
			OnFire(user, shotInfo);
			yield break;
		}

		public bool IsAvailable()
		{
			return current_cart > 0;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
