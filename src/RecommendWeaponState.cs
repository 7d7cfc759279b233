/*
 * Presents a limited-time weapon offer: Reset takes a weapon info and an offer info, fills the
 * discount and text labels, spawns a weapon camera rig, aligns the panel's camera with it and
 * loads the weapon model asynchronously. Init registers Update with the shared handler so the
 * time-left label keeps refreshing, and Destroy removes that action. The spawned weapon and camera
 * objects are destroyed on Reset, PushOut and PopOut, so objects from an earlier display are not
 * left behind. The OK button closes the dialog and opens weapon selection for the offered weapon.
 */
using jalriNor.UI;
using UnityEngine;
using System.Collections;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Legion.Router;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.Routers.Common;

public class RecommendWeaponState : AbsSniperDialogState
{
	private WeaponInfo weaponInfo;
	private LtoInfo ltoInfo;
	
	private GameObject weaponGo;
	private GameObject weaponCameraGo;

	/// <summary>
	/// Looked up once in Init; Update writes to it only when both it and the offer are set, so
	/// updates before the first Reset do nothing.
	/// </summary>
	public UILabel timeLabel;
	
    public RecommendWeaponState()
        : base()
    {
    }

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("recommendweapon_01panel", new Vector2(0.5f, 0.52f), Vector2.one));
		timeLabel = GetCompHolder("recommendweapon_01panel").GetComponent<UILabel>("recommend_01_panel01/recommend_time");
		
		SingletonScript<Handler>.Instance.AddUpdateAction(Update);
	}

	public override void Destroy ()
	{
		base.Destroy ();
		SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
	}

	private void Update()
	{
		if (ltoInfo != null && timeLabel != null)
		{
			timeLabel.text = "TIME LEFT:" + ltoInfo.GetTimeStr();
		}
	}

	public override void Reset(params object[] messages)
	{
		base.Reset (messages);

		// messages must hold a WeaponInfo at index 0 and an LtoInfo at index 1; a missing entry or
		// another type makes this throw.
		weaponInfo = (WeaponInfo)messages [0];
		ltoInfo = (LtoInfo)messages [1];
		
		ltoInfo.Init ();
		// The offer is initialised first, then given the background timer named "TIMER_LTO_" plus
		// its key, e.g. key "a" gives TIMER_LTO_a.
		ltoInfo.bgTimer = SingletonScript<TimeProvider>.Instance.GetBgTimer("TIMER_LTO_" + ltoInfo.key);
		
		if(weaponGo != null)
		{
			GameObject.Destroy (weaponGo);
			weaponGo = null;
		}

		if(weaponCameraGo != null)
		{
			GameObject.Destroy (weaponCameraGo);
			weaponCameraGo = null;
		}

		GetCompHolder("recommendweapon_01panel").GetComponent<UILabel> ("recommend_01_panel01/shop_panelsale01/shop_sale01").text = ltoInfo.discount;
		GetCompHolder("recommendweapon_01panel").GetComponent<UILabel> ("recommend_01_panel01/recommend_01_title").text = Singleton<GameContext>.Instance.txt_recommend_weapon_title;
		GetCompHolder("recommendweapon_01panel").GetComponent<UILabel> ("recommend_01_panel01/recommend_01_contents").text = string.Format (Singleton<GameContext>.Instance.txt_recommend_weapon_content, weaponInfo.name, ltoInfo.discount);

		// Weapon Camera effect
		weaponCameraGo = ResourcesProvider.Instantiate<GameObject> (WeaponInfo.DIR_WEAPON_CAMERA + weaponInfo.camera_id);
		weaponCameraGo.transform.localPosition = Vector3.zero;
		weaponCameraGo.transform.localEulerAngles = Vector3.zero;
		
		GameObject cameraGo = GetCompHolder ("recommendweapon_01panel").GetChild ("Camera");
		
		Camera weaponCamera = weaponCameraGo.transform.Find ("Rotate_Camera").GetComponentInChildren<Camera> ();
		// The rig's own camera is disabled; only its position and rotation are copied onto the
		// panel's Camera child, so the panel camera views the weapon from the rig's angle.
		weaponCamera.enabled = false;
		cameraGo.transform.position = weaponCamera.transform.position;
		cameraGo.transform.rotation = weaponCamera.transform.rotation;
		
		weaponInfo.LoadWeapon (delegate (AbsGun gun)
		{
			// The load callback replaces weaponInfo with the result of WeaponInfoCalc, so the OK
			// button later passes that calculated info to weapon selection.
			weaponInfo = GameData.Instance.WeaponInfoCalc(weaponInfo);
			gun.weaponInfo = weaponInfo;
			
			weaponGo = gun.gameObject;
			weaponGo.transform.localPosition = Vector3.zero;
			weaponGo.transform.localEulerAngles = Vector3.zero;
			
			gun.Init (string.Empty);
			
			// Layer and shader are applied 0.3 seconds after loading, unless the dialog has closed
			// and destroyed the weapon by then.
			Handler.Instance.HandleDelay(delegate
			{
				// The model may already have been destroyed by PushOut, PopOut or a new Reset
				// during the delay.
				if(weaponGo == null)
				{
					return;
				}
				UnityHelper.SetLayer(weaponGo.transform, "Item1");
				foreach(MeshRenderer mesh in weaponGo.GetComponentsInChildren<MeshRenderer>())
				{
					mesh.material.shader = Shader.Find("WeaponShader");
				}
			}, 0.3f, true);
		});
		
		SingletonScript<SoundManager>.Instance.PlayEffect("collect_gift", false);

		DoodlePlatform.HideFeatureview();
	}

	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		// The base transition is run to completion, re-yielding each step, before the model and
		// rig are destroyed; PopOut below follows the same order.
		var coroutine = base.PushOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		
		if(weaponGo != null)
		{
			GameObject.Destroy (weaponGo);
			weaponGo = null;
		}
		
		if(weaponCameraGo != null)
		{
			GameObject.Destroy (weaponCameraGo);
			weaponCameraGo = null;
		}
	}

	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		var coroutine = base.PopOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}

		if(weaponGo != null)
		{
			GameObject.Destroy (weaponGo);
			weaponGo = null;
		}
		
		if(weaponCameraGo != null)
		{
			GameObject.Destroy (weaponCameraGo);
			weaponCameraGo = null;
		}
	}

    public override void OnClick (GameObject go)
    {
        base.OnClick (go);

		switch(go.name)
		{
			case "recommend_01_close":
				
				Singleton<DoodleLegion>.Instance.UILast();
				
				break;
			case "recommend_01_okbtn":
				Singleton<DoodleLegion>.Instance.UILast();
				
				Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(weaponInfo);
				break;
		}
	}
}
