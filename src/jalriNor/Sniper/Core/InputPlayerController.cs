using System.Collections;
using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// The player: the view (turned by drags, zoomed by the HUD's zoom slider, swaying while aimed), the hands
	/// with the gun, the state machine that runs the gun's coroutines, and the skills.
	/// </summary>
	public class InputPlayerController : AbsItem
	{
		public const float FOV = 60f;

		public FsmMachine fsmMachine;
		public AbsGunPlayer gun;
		public UIZoom uiZoom;
		public Camera realCamera;
		public Camera zoomInFarCamera;
		public Camera handAimCamera;
		public GameObject hands;
		public Animation _animation;
		// The zoom slider's value, 0 when not zoomed.
		public float zoom;
		// Set by GameManager.Nervous: the aim sways twice as much.
		public bool nervous;
		// Set by HoldBreathSkill: no sway.
		public bool holdBreath;
		// Set by EagleEyeSkill: twice the magnification.
		public bool eagleEye;

		private float yaw;
		private float pitch;

		void Awake()
		{
			realCamera = transform.Find("realcamera").GetComponent<Camera>();
			zoomInFarCamera = transform.Find("realcamera/zoominfar").GetComponent<Camera>();
			handAimCamera = transform.Find("realcamera/handaim").GetComponent<Camera>();
			hands = transform.Find("realcamera/hands").gameObject;
			_animation = hands.GetComponent<Animation>();
			// Eye height, level with a standing target's head.
			realCamera.transform.localPosition = new Vector3(0, 1.7f, 0);
			fsmMachine = new FsmMachine(this, StateC);
		}

		/// <summary>Puts the loaded gun in the hands and starts in Idle.</summary>
		public void SetGun(AbsGunPlayer gun)
		{
			this.gun = gun;
			gun.UIZoom = uiZoom;
			gun.transform.parent = hands.transform;
			gun.transform.localPosition = Vector3.zero;
			uiZoom.slider.value = 0;
			uiZoom.HideSniperScope();
			uiZoom.HideAssault();
			ChangeState(PlayerState.Idle);
		}

		private IEnumerator StateC(PlayerState state)
		{
			switch (state)
			{
			case PlayerState.Aim:
				return gun.AimC(this);
			case PlayerState.Fire:
				return gun.UseC(this);
			case PlayerState.Reload:
				return gun.ReloadC(this);
			default:
				// A reload cut short (e.g. by a pause) leaves no bar filling.
				uiZoom.Reload(0);
				return gun.IdleC(this);
			}
		}

		void Update()
		{
			if (gun == null)
			{
				return;
			}
			zoom = uiZoom.slider.value;
			fsmMachine.Update();
			// A finished reload or shot, or a zoom change, leads to Idle (not zoomed) or Aim (zoomed).
			if (!fsmMachine.IsRunning && fsmMachine.waitForChangeStates.Count == 0)
			{
				PlayerState state = fsmMachine.CurrentEnum;
				if (state == PlayerState.Reload || state == PlayerState.Fire || (state == PlayerState.Aim && zoom <= 0))
				{
					ChangeState(PlayerState.Idle);
				}
				else if (state == PlayerState.Idle && zoom > 0)
				{
					ChangeState(PlayerState.Aim);
				}
			}

			Vector2 sway = Vector2.zero;
			if (zoom > 0 && !holdBreath)
			{
				sway = gun.aimCurve.Evaluate(Time.time) / gun.GetSta() * (nervous ? 2 : 1);
			}
			realCamera.transform.localRotation = Quaternion.Euler(pitch + sway.y, yaw + sway.x, 0);
			realCamera.fov = FOV / (1 + Magnification());
		}

		// How much more than the plain view the zoom shows, 0 when not zoomed.
		private float Magnification()
		{
			return zoom * gun.weaponInfo.GetZoomCurrent() / 10f * (eagleEye ? 2 : 1);
		}

		/// <summary>Turns the view by offset degrees, less when zoomed in as the gun rules.</summary>
		public void RotateView(Vector2 offset)
		{
			Vector2 delta = gun.GetDelta(offset, Magnification());
			yaw += delta.x;
			pitch = Mathf.Clamp(pitch - delta.y, -60, 60);
		}

		public void ChangeState(PlayerState state)
		{
			fsmMachine.ChangeState(state);
		}

		/// <summary>Goes back to the state before the current one.</summary>
		public void LastState()
		{
			ChangeState(fsmMachine.LastEnum);
		}

		public void UseSkill<TSkill>() where TSkill : AbsSkill
		{
			TSkill skill = GetComponent<TSkill>();
			if (skill == null)
			{
				skill = gameObject.AddComponent<TSkill>();
			}
			skill.Use(this);
		}

		public void ShowHands()
		{
			hands.SetActive(true);
		}

		public void HideHands()
		{
			hands.SetActive(false);
		}

		/// <summary>The aim camera at the gun's sight while aiming, off otherwise.</summary>
		public void AimCamera(bool aim, Transform aimTrans)
		{
			handAimCamera.enabled = aim;
			if (aim && aimTrans != null)
			{
				handAimCamera.transform.position = aimTrans.position;
			}
		}

		/// <summary>Plays a hands clip; layer, when given, puts the clip on that layer.</summary>
		public void AnimCrossFade(string clip, float fadeTime, int layer = -1)
		{
			if (layer >= 0)
			{
				_animation[clip].layer = layer;
			}
			_animation.CrossFade(clip, fadeTime);
		}

		public float AnimLength(string clip)
		{
			return _animation[clip].length;
		}

		public void AnimPlay(string clip)
		{
			_animation.Play(clip);
		}

		public void AnimStop(string clip)
		{
			_animation.Stop(clip);
		}
	}
}
