/*
 * Drives the player's pistol through state coroutines that AbsGunPlayer exposes for idle, aim,
 * use, reload and walk, switching hand animations, cameras and the UIZoom display. UseC keeps
 * firing while the gun is available and the state machine has nothing queued, and it hands each
 * shot to the base class. OnFire adds the muzzle flash and tracer effects. An empty clip moves the
 * player to Reload, and ReloadC refills current_cart. GetSta and GetDelta derive spread and aim
 * sensitivity from the weapon stats and the field of view.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Datas.Json;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Unity.Util;
using jalriNor.Sniper.Core;

/// <summary>
/// 手枪.
/// </summary>
public class Pistol : AbsGunPlayer
{
	public override void Init (string partName = "")
	{
		base.Init (partName);
		// Zeroes both aimCurve scales after the base setup, overriding whatever the base assigned.
		aimCurve.xScale = 0;
		aimCurve.yScale = 0;
	}
	
	public override float GetHeadShotScale ()
	{
		return 3;
	}
	
	public override float GetSta ()
	{
		// Maps stability to a value between 45 and 8. Stability 100 gives t=0 and 45, 60 gives
		// t=0.5 and 26.5, and 20 or lower gives 8. Mathf.Lerp clamps t, and Range applies the same
		// bounds again.
		float value = Mathf.Lerp (45, 8, (100f - weaponInfo.GetStabilityCurrent ()) / 80f);
		
		value = MathfHelper.Range (value, 8, 45);
		return value;
	}
	
	public override IEnumerator UseC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;

		// Fires repeatedly until the gun is unavailable or a state change or interrupt is queued,
		// so any queued state ends the burst after the current shot.
		while (IsAvailable () && inputPlayer.fsmMachine.waitForChangeStates.Count == 0 && inputPlayer.fsmMachine.waitForInterruptStates.Count == 0) {
			// A slider at 0 means not zoomed, so the hip shot plays; otherwise the aimed shot
			// plays. Stopping first restarts the clip for every shot.
			if (UIZoom.slider.value == 0) {
				inputPlayer.AnimStop ("handsFP01_pistol01_shot");
				inputPlayer.AnimPlay ("handsFP01_pistol01_shot");
			} else {
				inputPlayer.AnimStop ("handsFP01_pistol01_aim_shoot");
				inputPlayer.AnimPlay ("handsFP01_pistol01_aim_shoot");
			}

			// Stepping the base coroutine by hand forwards each of its yields, so the base shot
			// logic finishes before the cart display updates.
			IEnumerator useC = base.UseC (user);
			while (useC.MoveNext ()) {
				yield return useC.Current;
			}
			UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
			// The delay is fire_rate times the time scale, floored at 0.1. For example, fire_rate
			// 0.2 waits 0.2 at time scale 1 and 0.1 at time scale 0.5.
			yield return new WaitForSeconds (weaponInfo.fire_rate * Mathf.Max (0.1f, Time.timeScale));
		}

		if (current_cart <= 0) {
			inputPlayer.ChangeState (PlayerState.Reload);
		}
	}
	
	public override IEnumerator IdleC (AbsItem user)
	{
		InputPlayerController inputPlayerController = user as InputPlayerController;
		
		inputPlayerController.zoomInFarCamera.fov = 20;
		inputPlayerController.ShowHands ();
		inputPlayerController.AnimCrossFade ("handsFP01_pistol01_idle", 0.3f);
		Show ();
		UIZoom.ShowAssault ();
		UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
		inputPlayerController.AimCamera (false, aimTrans);
		yield break;
	}
	
	public override IEnumerator AimC (AbsItem user)
	{
		InputPlayerController inputPlayerController = user as InputPlayerController;
		inputPlayerController.handAimCamera.fov = 30;
		inputPlayerController.AnimCrossFade ("handsFP01_pistol01_aim", 0.1f, 2);
		// Waits until 0.2 s before the aim animation ends, then switches to the aim camera and
		// hides the assault UI.
		yield return new WaitForSeconds (inputPlayerController.AnimLength ("handsFP01_pistol01_aim") - 0.2f);
		
		inputPlayerController.AimCamera (true, aimTrans);
		UIZoom.HideAssault ();
	}
	
	public override IEnumerator ReloadC (AbsItem user)
	{
		InputPlayerController inputPlayerController = user as InputPlayerController;
		// 按规律等待.
		float time = 1.5f + 800 / Mathf.Pow (weaponInfo.GetReloadCurrent (), 2);
		inputPlayerController.ShowHands ();
		Show ();
		inputPlayerController.AnimCrossFade ("handsFP01_pistol01_reload", 0.1f, 1);
		SingletonScript<SoundManager>.Instance.PlayEffect ("reload", false);
		UIZoom.Reload (time);
		yield return new WaitForSeconds (time);
		
		inputPlayerController.AnimCrossFade ("handsFP01_pistol01_idle", 0.3f, 1);
		// Ammo is restored only after the wait, when the reload animation has run its course.
		current_cart = weaponInfo.GetCartCurrent ();
		UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
		inputPlayerController.AimCamera (false, aimTrans);
	}
	
	public override IEnumerator WalkC (AbsItem user)
	{
		InputPlayerController inputPlayerController = user as InputPlayerController;
		inputPlayerController._animation ["handsFP01_pistol01_run"].layer = 100;
		inputPlayerController.AnimCrossFade ("handsFP01_pistol01_run", 0.1f);
		yield break;
	}
	
	public override IEnumerator WalkDoneC (AbsItem user)
	{
		InputPlayerController inputPlayerController = user as InputPlayerController;
		inputPlayerController.AnimStop ("handsFP01_pistol01_run");
		yield break;
	}
	
	public override void OnFire (AbsItem user, ShotInfo shotInfo)
	{
		// Any exception in here is caught and dropped, and FireAssault is then skipped for that
		// shot.
		try {
			InputPlayerController inputPlayer = user as InputPlayerController;
			
			// Effects show on about 70% of shots. When zoomed, the flash is placed 8 units in
			// front of the real camera; otherwise a tracer heads for the hit point and the flash
			// sits at fireTrans.
			if (UnityEngine.Random.value > 0.3f) {
				if (inputPlayer.zoom > 0) {
					SingletonScript<EffectManager>.Instance.Play ("gunfire_02", inputPlayer.realCamera.transform.position + inputPlayer.realCamera.transform.rotation * new Vector3 (0, 0, 8f), inputPlayer.realCamera.transform.eulerAngles, fireTrans, 0.1f);
				} else {
					if (shotInfo != null) {
						StartCoroutine (TrajectoryC (shotInfo.raycastHit.point));
					}

					SingletonScript<EffectManager>.Instance.Play ("gunfire_02", fireTrans.position, fireTrans.eulerAngles, fireTrans, 0.1f);
				}
			}

			UIZoom.FireAssault (weaponInfo.fire_rate);
		} catch (System.Exception) {
		}
	}

	IEnumerator TrajectoryC (Vector3 position)
	{
		// Takes a pooled tracer, places it at the muzzle facing the hit point, and releases it
		// back to the pool after one second. A null item means no tracer is shown.
		GameObjectRecycle.GoRecycleItem effectItem = SingletonScript<EffectManager>.Instance.GetEffect ("bullettail_01");
		
		if (effectItem != null) {
			effectItem.go.SetActiveRecursively (true);
			effectItem.go.transform.position = fireTrans.position;
			effectItem.go.transform.LookAt (position);
			yield return new WaitForSeconds (1);

			if (effectItem != null) {
				effectItem.Release ();
			}
		}
	}

	public override Vector2 GetDelta (Vector2 delta, float fov)
	{
		if (fov > 0) {
			// Divides aim movement by 1 + fov, so fov 29 turns a delta of (30, 15) into (1, 0.5).
			// An fov of 0 or below leaves the delta unchanged.
			delta /= (1 + fov) * 1;
		}

		return delta;
	}
}
