/*
 * Top bar shown over menu panels: it displays gold, cash, energy, VIP level and player level, and
 * sends its buttons to other UI states. Init subscribes to item, timer and VIP events and fills
 * the labels once from current data; Destroy unsubscribes the same three handlers, so the two
 * calls must be paired. On the main state the back button shows a settings sprite.
 */
using UnityEngine;

using jalriNor.Legion.UI;
using jalriNor.Legion;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;

public class TopBarHolder : NGUICompHolder
{
	/// <summary>
	/// Holds the last background timer whose key is TIMER_ENERGY.
	/// </summary>
	TimeProvider.BgTimer energyTimer;
	UILabel timeLabel;
	
	private bool isMainState = false;
	
	public TopBarHolder(string prefabName):base(prefabName)
	{
	}
	
	public TopBarHolder (string prefabName, Vector2 relativeOffset, Vector2 relativeSize, bool isMainState=false) : base(prefabName, relativeOffset, relativeSize)
	{
		this.isMainState = isMainState;
		if(isMainState)
		{
			// Only the sprite changes; OnClick chooses settings or back from the current state,
			// not from this flag.
			GetComponent<UISprite>("main_backpanel/main_backbutton").spriteName = "bn_setting";
		}
	}
	
	public override void OnClick (GameObject go)
	{
		switch(go.name)
		{
		case "main_backbutton":
			//将back改为setting
			if(DoodleLegion.Instance.UICurrent().Key().Equals(typeof(MainState).Name))
			{
				DoodleLegion.Instance.UINext<SettingState>();
			}
			else
			{
				DoodleLegion.Instance.UILast();
			}
			break;
		// The second back button behaves the same as the first.
		case "main_backbutton1":
			if(DoodleLegion.Instance.UICurrent().Key().Equals(typeof(MainState).Name))
			{
				DoodleLegion.Instance.UINext<SettingState>();
			}
			else
			{
				DoodleLegion.Instance.UILast();
			}
			break;
		case "main_levelbutton":
			DoodleLegion.Instance.UINext<PlayerInfoState>();
			break;
		case "main_framegold01":
			// Gold opens the payment state for item02 and cash for item01, the same ids OnItemInfo
			// shows on those labels.
			DoodleLegion.Instance.UINext<PaymentState>("item02");
			break;
		case "main_framemoney01":
			DoodleLegion.Instance.UINext<PaymentState>("item01");
			break;
		case "main_energy01":
			// The energy button does nothing while energy is full.
			if(!GameData.Instance.IsEnergyFull())
			{
				DoodleLegion.Instance.UINext<EnergyState>();
			}
			break;
		case "main_vip_icon":
			DoodleLegion.Instance.UINext<PlayerInfoState>(PlayerInfoState.PageInfo.Vip);//点击后直接转到Vip列表
			// Input stays locked for half a second after the VIP page is opened.
			SingletonScript<NGUIManager>.Instance.IsLocked = true;
			SingletonScript<Handler>.Instance.HandleDelay(delegate 
			{
				SingletonScript<NGUIManager>.Instance.IsLocked = false;
			}, 0.5f);
			break;
		}
	}
	
	public override void Init ()
	{
		base.Init ();
		
		DoodleLegion.Instance.EventRegister<ItemInfo>(OnItemInfo);
		DoodleLegion.Instance.EventRegister<TimeProvider.BgTimer>(OnBgTimer);
		DoodleLegion.Instance.EventRegister<VipInfo>(OnVipInfo);
		
		// Filling the labels directly makes them correct before any event arrives.
		OnItemInfo(GameData.Instance.GetItemInfo("item02"));
		OnItemInfo(GameData.Instance.GetItemInfo("item01"));
		OnItemInfo(GameData.Instance.GetItemInfo("item03"));
		OnVipInfo(GameData.Instance.GetCurrentVipInfo());
		
        Levelup levelup = GameData.Instance.GetCurrentLevelup();
		Levelup nextLevelup = GameData.Instance.GetNextLevelup();

		GetComponent<UILabel>("main_level/main_levelpanel/main_levellabel").text = "LV." + levelup.level;
		GetComponent<UISprite>("main_level/main_progress").fillAmount = GameData.Instance.GetLevelupProgress();
		
		Global.ResetEnergyTimer();
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		// The level badge's red dot shows while a daily challenge or achievement is available, and
		// is checked again on every reset.
		if (GameData.Instance.IsAvailableDailyChallenge() || GameData.Instance.IsAvailableAchievement())
		{
			GetComponent<UISprite>("main_level/main_levelred").enabled = true;
		}
		else
		{
			GetComponent<UISprite>("main_level/main_levelred").enabled = false;
		}
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		DoodleLegion.Instance.EventUnregister<ItemInfo>(OnItemInfo);
		DoodleLegion.Instance.EventUnregister<TimeProvider.BgTimer>(OnBgTimer);
		DoodleLegion.Instance.EventUnregister<VipInfo>(OnVipInfo);
	}
	
	private void OnItemInfo(ItemInfo itemInfo)
	{
		// Events for other item ids change nothing.
		switch(itemInfo.ID)
		{
		case "item02":
			GetComponent<UILabel>("main_panelgold01/main_gold_num").text = itemInfo.GetCountStr();
			break;
		case "item01":
			GetComponent<UILabel>("main_panelmoney01/main_cash_num").text = itemInfo.GetCountStr();
			break;
		case "item03":
			// Energy reads as count over limit, for example "3/10".
			GetComponent<UILabel>("main_energy/main_energy").text = itemInfo.count + "/" + itemInfo.count_limit;
			break;
		}
	}
	
	private void OnBgTimer(TimeProvider.BgTimer bgTimer)
	{
		if (bgTimer.key.Equals("TIMER_ENERGY"))
		{
			energyTimer = bgTimer;
		}
	}
	
	private void OnVipInfo(VipInfo vipInfo)
	{
		// Only the last character of the tier name is shown, so "VIP5" gives "5".
		GetComponent<UILabel>("main_vip_level").text = vipInfo.name.Substring(vipInfo.name.Length - 1);
	}
}
