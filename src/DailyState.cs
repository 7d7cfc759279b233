/*
 * Drives the daily bonus dialog: Reset fills the panel's reward adapter with every daily reward
 * row from game data, and OnClick dispatches on the clicked object's name. The claim button either
 * grants one of seven day slots, chosen by its parent object's name, or, when no day is available,
 * sends the player to the VIP page or grants a one-time VIP extra reward guarded by a stored flag.
 * After a grant, Reset runs again so the panel redraws from the new state before a reward or
 * weapon screen is opened.
 */
using jalriNor.UI;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Legion.Router;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using System.Collections.Generic;

public class DailyState : AbsSniperDialogState
{
    public DailyState()
        : base()
    {
    }

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("dailybonus_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	/// <summary>
	/// The whole daily reward table is reloaded into the adapter on each call, so the claim
	/// handlers below can call Reset() with no messages to redraw the slots after a grant.
	/// </summary>
	public override void Reset(params object [] messages)
	{
		base.Reset (messages);

		DailyRewardAdapter adapter = GetCompHolder ("dailybonus_01panel").go.GetComponent<DailyRewardAdapter>();
		adapter.Items = GameData.Instance.SelectAll<DailyRewardInfo>();
		adapter.Reset();
	}

    public override void OnClick (GameObject go)
    {
        base.OnClick (go);

        switch (go.name)
        {
            // The dialog is closed before the weapon select screen opens for one fixed weapon
            // entry.
            case "dailybonus_01_gifticon02":
                Singleton<DoodleLegion>.Instance.UILast();
                Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(GameData.Instance.GetWeaponInfo ("WeaponInfo_03"));
                break;
            case "dailybonus_01_claimbtn91":
				// With no day left to claim, the claim button takes the VIP path instead; a player
				// with zero VIP points is sent to the VIP page of player info.
				if(SingletonScript<Global>.Instance.daily.GetAvailableDayCount() == 0)
				{
					if(GameData.Instance.GetCurrentVipInfo().vip_point == 0)
					{
						Singleton<DoodleLegion>.Instance.UILast();
						Singleton<DoodleLegion>.Instance.UINext<PlayerInfoState>(PlayerInfoState.PageInfo.Vip);
					}
					else
					{
						// VIP_REWARDED is stored before VipReward runs, so a later click finds it
						// true and grants nothing more; the extra item's id, icon and count are
						// read from the VIP info after the grant.
						if(false == Singleton<GameContext>.Instance.GetKvPref("VIP_REWARDED", false))
						{
							Singleton<GameContext>.Instance.SetKvPref("VIP_REWARDED", true);
							GameData.Instance.VipReward();
							Reset();
							
							VipInfo vipInfo = GameData.Instance.GetCurrentVipInfo();
							
							List<ItemInfo> rewards = new List<ItemInfo>();
							ItemInfo rewardItem = new ItemInfo();
							rewardItem.ID = vipInfo.daily_extra_id;
							rewardItem.icon = GameData.Instance.GetItemInfo(vipInfo.daily_extra_id).icon;
							rewardItem.count = vipInfo.daily_extra_count;
							rewards.Add(rewardItem);
							
							Singleton<DoodleLegion>.Instance.UINext<RewardState>("REWARD", rewards);
						}
					}
					// Logged with the VIP info name whenever no day was available, whether or not
					// anything was granted.
					Singleton<FlurryLogger>.Instance.Daily_Reward(GameData.Instance.GetCurrentVipInfo().name);
				}
				else
				{
					// If the parent name matches none of the seven slots, these stay null, 0 and
					// false, so the success block below, which reads rewardId, is skipped.
					DailyRewardInfo rewardInfo = null;
					string rewardId = null;
					int rewardCount = 0;
					bool result = false;
					
					// Parents DailyRewardInfo000 to DailyRewardInfo006 map to slot 0 to 6; id and
					// count are read before RewardOne grants the slot, e.g. DailyRewardInfo003
					// reads row 3 and calls RewardOne(3).
					switch(go.transform.parent.name)
					{
						case "DailyRewardInfo000":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (0);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(0);
							break;
						case "DailyRewardInfo001":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (1);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(1);
							break;
						case "DailyRewardInfo002":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (2);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(2);
							break;
						case "DailyRewardInfo003":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (3);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(3);
							break;
						case "DailyRewardInfo004":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (4);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(4);
							break;
						case "DailyRewardInfo005":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (5);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(5);
							break;
						case "DailyRewardInfo006":
							rewardInfo = GameData.Instance.GetDailyRewardInfo (6);
							rewardId = rewardInfo.GetRewardId ();
							rewardCount = rewardInfo.GetRewardCount ();
							result = SingletonScript<Global>.Instance.daily.RewardOne(6);
							break;
					}
					
					// This runs whether or not the claim succeeded: when no offer is active for
					// the value 3, a random one for 3 is started if RandomLtoInfo returns one.
					if(!GameData.Instance.IsOffering (3))
					{
						LtoInfo ltoInfo = GameData.Instance.RandomLtoInfo(3);
						if(ltoInfo != null)
						{
							ltoInfo.Offering(true);
						}
					}
					
				    // The day counter, the first-claim flag, popups and logging advance only when
				    // RewardOne reports success.
				    if (result)
				    {
						Singleton<GameContext>.Instance.st_game_day++;
						Singleton<GameContext>.Instance.st_first_dailyreward = true;
						Reset();
						// A weapon reward is recognised by "WeaponInfo" in its id and opens weapon
						// select after closing this dialog; any other reward is shown in the
						// reward dialog as one item with the count read before the claim.
						if (rewardId.Contains ("WeaponInfo"))
						{
							Singleton<DoodleLegion>.Instance.UILast ();
							Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState> (GameData.Instance.GetWeaponInfo (rewardId));
						}
						else
						{
							List<ItemInfo> rewards = new List<ItemInfo> ();
							ItemInfo reward = new ItemInfo ();
							reward.ID = rewardId;
							reward.icon = GameData.Instance.GetItemInfo (rewardId).icon;
							reward.count = rewardCount;
							rewards.Add (reward);
							Singleton<DoodleLegion>.Instance.UINext<RewardState> ("REWARD", rewards);
						}
						
						// The log key is the slot's parent object name, not the reward id.
						Singleton<FlurryLogger>.Instance.Daily_Reward(go.transform.parent.name);
				    }
				}
				break;
			// Same VIP handling as the claim button's no-day path, but reachable regardless of day
			// availability; the log call runs even when VIP points are zero or the reward was
			// already taken.
			case "dailybonus_01_claimbtn_vip":
				
				if(GameData.Instance.GetCurrentVipInfo().vip_point == 0)
				{
					Singleton<DoodleLegion>.Instance.UILast();
					Singleton<DoodleLegion>.Instance.UINext<PlayerInfoState>(PlayerInfoState.PageInfo.Vip);
				}
				else
				{
					if(false == Singleton<GameContext>.Instance.GetKvPref("VIP_REWARDED", false))
					{
						Singleton<GameContext>.Instance.SetKvPref("VIP_REWARDED", true);
						GameData.Instance.VipReward();
						Reset();
						
						VipInfo vipInfo = GameData.Instance.GetCurrentVipInfo();
						
						List<ItemInfo> rewards = new List<ItemInfo>();
						ItemInfo rewardItem = new ItemInfo();
						rewardItem.ID = vipInfo.daily_extra_id;
						rewardItem.icon = GameData.Instance.GetItemInfo(vipInfo.daily_extra_id).icon;
						rewardItem.count = vipInfo.daily_extra_count;
						rewards.Add(rewardItem);
						
						Singleton<DoodleLegion>.Instance.UINext<RewardState>("REWARD", rewards);
					}
				}
				Singleton<FlurryLogger>.Instance.Daily_Reward(GameData.Instance.GetCurrentVipInfo().name);
				break;
			case "dailybonus_01_close":
				Singleton<DoodleLegion>.Instance.UILast();
				break;
		}
	}
}
