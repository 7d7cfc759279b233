/*
 * Base for full-screen panel states: the four transition coroutines act only when the other state
 * is null or another panel, so a dialog opening or closing leaves the panel as it is. Entering
 * waits out the black mask's fade time, activates the panel, resets it with the transition
 * messages and asks the subclass to show ads; leaving starts the mask, waits, hides ads and
 * deactivates. CheckGuideInfo looks up an unfinished guide entry for the panel's type and, one
 * second later, either adds a red point to a named widget or opens a guide or weapon-offer state.
 * LastState falls back to the main state on the main scene.
 */
using System.Collections;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Async;
using UnityEngine;

public abstract class AbsSniperPanelState : AbsNGUIPanelState
{
	public abstract void OnShowAds();
	
	public abstract void OnHideAds();

	protected AbsSniperPanelState()
	{
		
	}
	
	public override IEnumerator PushIn(IUIState state, params object[] messages)
	{
		// For a dialog, or any state that is not a panel, the coroutine ends without yielding: the
		// panel is neither reactivated nor reset here.
		if(state == null || state is AbsNGUIPanelState)
		{
			if(IsBlackIn())
			{
				float time = BlackUIMask.Instance.GetBlackInTime();
				yield return new WaitForRealSeconds(time);
			}
			Active(true);
			Reset(messages);
			
			OnShowAds();
		}
	}

	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		if(state == null || state is AbsNGUIPanelState)
		{
			if(IsBlackIn())
			{
				float time = BlackUIMask.Instance.GetBlackInTime();
				// The mask starts playing before the wait, so ads are hidden and the panel
				// deactivated only after the mask's fade time has passed.
				BlackUIMask.Instance.Play();
				yield return new WaitForRealSeconds(time);
			}
			OnHideAds();
			
			Active(false);
		}
	}
	
	public override IEnumerator PopIn(IUIState state, params object[] messages)
	{
		if(state == null || state is AbsNGUIPanelState)
		{
			if(IsBlackIn())
			{
				float time = BlackUIMask.Instance.GetBlackInTime();
				yield return new WaitForRealSeconds(time);
			}
			Active(true);
			Reset(messages);
			
			OnShowAds();
		}
	}
	
	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		if(state == null || state is AbsNGUIPanelState)
		{
			if(IsBlackIn())
			{
				float time = BlackUIMask.Instance.GetBlackInTime();
				BlackUIMask.Instance.Play();
				yield return new WaitForRealSeconds(time);
			}
			OnHideAds();
			
			Active(false);
		}
	}
	
	public override void Reset (params object[] messages)
	{
	
	}
	
	/// <summary>
	/// Real-time stamp of the last scheduled guide; checks within 5 seconds of it return early. It
	/// starts at 0, so a check within the first 5 seconds after app start is skipped too.
	/// </summary>
	private float lastGuideTime;
	
	public void CheckGuideInfo()
	{
		if (Time.realtimeSinceStartup - lastGuideTime < 5f)
		{
			//防止重复调用
			return;
		}
		// Guides are looked up by the concrete subclass's type name, so each panel type has its
		// own guide entries.
		GuideInfo info = GameData.Instance.GetAvailableGuideInfo(GetType().Name);
		if(info != null && !info.isDone)
		{
			//防止重复调用
			lastGuideTime = Time.realtimeSinceStartup;
			
			// Input stays locked during the one-second delay and is released either way; the guide
			// shows only if the panel is still current.
			SingletonScript<NGUIManager>.Instance.IsLocked = true;
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				SingletonScript<NGUIManager>.Instance.IsLocked = false;
				if(SingletonScript<NGUIManager>.Instance.CurrentState == this)
				{
					// The guide's btn_action also serves as the offer key; for type 3 the same
					// string is used as a weapon id.
					LtoInfo ltoInfo = GameData.Instance.GetLtoInfoByKey(info.btn_action);
					switch(info.pack_type)
					{
					// btn_txt is read as "holder,child,offsetX,offsetY"; for example "a,b,0.9,0.1"
					// anchors the red point to child b of holder a at relative offset (0.9, 0.1).
					case 0:
						{
							//增加红点效果
							string[] infos = info.btn_txt.Split(',');
							GameObject go = GetCompHolder(infos[0]).GetChild(infos[1]);
							// The clone-name check keeps a second red point, and a second click
							// handler, off the same widget.
							if(go.transform.Find("redpoint(Clone)") == null)
							{
								GameObject red = Object.Instantiate(Resources.Load("UIPrefab/redpoint")) as GameObject;
								red.AddComponent<RedPoint>().obj = info;
								
								UISprite redsprite=red.GetComponent<UISprite>();
								UISprite goSprite=go.GetComponent<UISprite>();
								// One depth above the target sprite, so the red point draws over
								// it.
								redsprite.depth=goSprite.depth+1;
								
								UIAnchor uiAnchor = red.GetComponent<UIAnchor>();
								uiAnchor.container = go;
								uiAnchor.relativeOffset.x = float.Parse(infos[2]);
								uiAnchor.relativeOffset.y = float.Parse(infos[3]);
								red.transform.parent = go.transform;
								
								//点击红点
								UIEventListener.Get(go).onClick += OnRedClick;
							}
						}
						break;
					case 1:
					case 2:
					case 3:
						//升级
						if(info.pack_type == 3)
						{
							GameData.Instance.TriggerGuideInfo(info);
							
							WeaponInfo weaponInfo = GameData.Instance.GetWeaponInfo(info.btn_action);
							if(weaponInfo != null && ltoInfo != null)
							{
								ltoInfo.Init();
								ltoInfo.Offering(true);
								SingletonScript<NGUIManager>.Instance.IsLocked = false;
								DoodleLegion.Instance.UINext<RecommendWeaponState>(weaponInfo, ltoInfo);
							}
							break;
						}
						
						//触发
						GameData.Instance.TriggerGuideInfo(info);
						SingletonScript<NGUIManager>.Instance.IsLocked = false;
						DoodleLegion.Instance.UINext<GuideState>(info);
						
						if(ltoInfo != null)
						{
							ltoInfo.Init();
							ltoInfo.Offering(true);
							GameData.Instance.Update(ltoInfo);
						}
						break;
					}
				}
				
				// This runs even when the panel is no longer current, so a "Newbie Pack" guide
				// flags the Luxury_01 offer whenever the delayed call runs.
				if("Newbie Pack".Equals(info.title))
				{
					LtoInfo ltoInfo = GameData.Instance.GetLtoInfoByKey("Luxury_01");
					if(ltoInfo != null)
					{
						ltoInfo.is_offering = true;
						GameData.Instance.Update(ltoInfo);	
					}
				}
			}, 1f);
		}
	}
	
	private void OnRedClick(GameObject go)
	{
		// The red point is a child of the clicked widget, found by its clone name.
		GameObject red = go.transform.Find("redpoint(Clone)").gameObject;
		if(red != null)
		{
			GuideInfo info = (GuideInfo)red.GetComponent<RedPoint>().obj;
			GameData.Instance.TriggerGuideInfo(info);
			//不再显示
			red.GetComponent<UISprite>().enabled = false;
			
			if(!string.IsNullOrEmpty(info.btn_action))
			{
				// btn_action is read as "stateName,weaponId"; only WeaponSelectState is handled,
				// resetting that state to the weapon 1.2 seconds later if it is current by then.
				string[] uiInfo = info.btn_action.Split(',');
				switch(uiInfo[0])
				{
				case "WeaponSelectState":
					SingletonScript<Handler>.Instance.HandleDelay(delegate
					{
						if(SingletonScript<NGUIManager>.Instance.CurrentState is WeaponSelectState)
						{
							SingletonScript<NGUIManager>.Instance.GetState(uiInfo[0]).Reset(GameData.Instance.GetWeaponInfo(uiInfo[1]));
						}
					}, 1.2f);
					break;
				}
			}
		}
		// Removing the handler here makes it run once per red point.
		UIEventListener.Get(go).onClick -= OnRedClick;
	}
   
	public override void OnClick (GameObject go)
	{
		switch(go.name)
		{
		case "mission_startbutton":
			SingletonScript<SoundManager>.Instance.PlayEffect("load", false);
			break;
		// The four listed in-play controls play no click sound.
		case "playing_rotateview":
		case "play_01_change01":
		case "play_01_firebtn01":
		case "playing_zoomthumb":
			break;
		default:
			SingletonScript<SoundManager>.Instance.PlayEffect("button", false);
			break;
		}
	}
	
	public override void OnDrag(GameObject go, Vector2 delta)
	{
		
	}
	
	public override void OnPress(GameObject go, bool pressed)
	{
		
	}
	
	public override void OnHover(GameObject go, bool isOver)
	{
		
	}
	
	public override IUIState LastState {
		get {
			IUIState state = base.LastState;
			// With no previous state, or only the loading state, on the main scene, going back
			// leads to the main state instead.
			if((state == null || state is LoadingState) && Application.loadedLevelName == Global.Main)
			{		
				return SingletonScript<NGUIManager>.Instance.GetState(typeof(MainState).Name);
			}	
			return state;
		}
		set {
			base.LastState = value;
		}
	}
	
	/// <summary>
	/// A subclass returning false skips the mask wait, and on leaving also the mask play.
	/// </summary>
	public virtual bool IsBlackIn()
	{
		return true;
	}
}
