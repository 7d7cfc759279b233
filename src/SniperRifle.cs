/*
 * Drives the player's sniper rifle through the same AbsGunPlayer state coroutines, firing single
 * shots through a scope. Pressing fire from Idle or Reload only raises the zoom slider. From any
 * other state it fires once, returns to the previous state, and schedules a reload when the clip
 * is empty. AimC swaps the hands and gun for the scope overlay and lowers the city ambience, and
 * IdleC and ReloadC put both back.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity.Util;
using jalriNor.Datas.Json;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Sniper.Core;

public class SniperRifle : AbsGunPlayer
{
	/// <summary>
	/// True until this rifle fires its first shot; only that shot plays the scream and calls
	/// GameManager.Nervous.
	/// </summary>
	bool first = true;

	public override float GetHeadShotScale ()
	{
		return 2;
	}
	
	public override float GetSta ()
	{
		// Stability 100 gives 1, 60 gives 0.75, and 20 or below gives 0.5.
		float value = Mathf.Lerp (1, 0.5f, (100f - weaponInfo.GetStabilityCurrent ()) / 80f);
		
		value = MathfHelper.Range (value, 0.5f, 1f);
		return value;
	}

	public override IEnumerator UseC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;
		
		if (IsAvailable ()) {
			// 不是从Aim状态过来则切换成Aim状态.
			if (inputPlayer.fsmMachine.LastEnum == PlayerState.Idle || inputPlayer.fsmMachine.LastEnum == PlayerState.Reload) {
				// Only zooms the slider to 0.7; no round is spent on this press.
				UIZoom.slider.value = 0.7f;
			} else {
				IEnumerator useC = base.UseC (user);
				while (useC.MoveNext ()) {
					yield return useC.Current;
				}
				UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
				if (first) {
					first = false;
					SingletonScript<SoundManager>.Instance.PlayEffect ("scream", false);
					GameManager.Instance.Nervous ();
				}

				// Waits out the fire rate only while rounds remain, so an empty rifle heads for
				// reload without that delay.
				if (current_cart > 0) {
					yield return new WaitForSeconds (weaponInfo.fire_rate * Mathf.Max (0.1f, Time.timeScale));
				}
			}

			// Returns to the state held before Use. When the clip is empty, Reload is requested
			// 0.15 s later through Handler instead of at once.
			inputPlayer.LastState ();
			
			if (current_cart <= 0) {
				SingletonScript<Handler>.Instance.HandleDelay (() => {
					inputPlayer.ChangeState (PlayerState.Reload);
				}, 0.15f);
			}
		} else {
			// 弹夹中没有子弹则重新上膛.
			inputPlayer.ChangeState (PlayerState.Reload);
		}
	}
	
	public override IEnumerator IdleC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;
		
		inputPlayer.ShowHands ();
		inputPlayer.AnimCrossFade ("handsFP01_sniper01_idle", 0.3f);
		Show ();
		if (UIZoom != null) {
			UIZoom.HideSniperScope ();
			UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
		}

		// Restores the city ambience that AimC lowers to 0.6.
		SingletonScript<SoundManager>.Instance.GetAudioSource ("city").volume = 1;
		yield break;
	}

	public override IEnumerator AimC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;
		SingletonScript<SoundManager>.Instance.PlayEffect ("open_scope", false);
		inputPlayer.AnimCrossFade ("handsFP01_sniper01_aim", 0.1f);
		// Waits for the whole aim animation plus 0.05 s before replacing the hands and gun with
		// the scope overlay.
		yield return new WaitForSeconds (inputPlayer.AnimLength ("handsFP01_sniper01_aim") + 0.05f);
		
		inputPlayer.HideHands ();
		Hide ();
		UIZoom.ShowSniperScope ();
		SingletonScript<SoundManager>.Instance.GetAudioSource ("city").volume = 0.6f;
	}
	
	public override IEnumerator ReloadC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;
		// 按规律等待.
		float time = 1.5f + 800 / Mathf.Pow (weaponInfo.GetReloadCurrent (), 2);

		// When the rifle was aimed, the slider is reset to 0 so the view is zoomed out during the
		// reload.
		if (inputPlayer.fsmMachine.LastEnum == PlayerState.Aim) {
			UIZoom.slider.value = 0;
		}

		inputPlayer.ShowHands ();
		Show ();
		UIZoom.HideSniperScope ();
		inputPlayer.AnimCrossFade ("handsFP01_sniper01_reload", 0.1f);
		SingletonScript<SoundManager>.Instance.PlayEffect ("reload", false);
		UIZoom.Reload (time);
		yield return new WaitForSeconds (time);
		
		inputPlayer.AnimCrossFade ("handsFP01_sniper01_idle", 0.3f);
		current_cart = weaponInfo.GetCartCurrent ();
		UIZoom.UpdateCart (current_cart, weaponInfo.GetCartCurrent (), isUnlimit);
		
		yield break;
	}
	
	public override IEnumerator WalkC (AbsItem user)
	{
		InputPlayerController inputPlayer = user as InputPlayerController;
		inputPlayer.AnimCrossFade ("handsFP01_assault01_run", 0.1f);
		yield break;
	}
	
	public override IEnumerator WalkDoneC (AbsItem user)
	{
		yield break;
	}

	public override void OnFire (AbsItem user, ShotInfo shotInfo)
	{
		// The sniper fire UI runs only while a round remains in the clip.
		if (current_cart > 0) {
			UIZoom.FireSniper (weaponInfo.fire_rate);
		}
	}

	public override Vector2 GetDelta (Vector2 delta, float fov)
	{
		if (fov > 0) {
			// Damps aim three times more than the pistol does, so fov 9 divides the delta by 30.
			delta /= (1 + fov) * 3;
		}
		
		return delta;
	}
}
