/*
 * Fills each row of the daily-reward list: a row first shows its day number and reward amount,
 * then takes its look from that day's state in the daily tracker. An available day gets the
 * highlighted claim layout; the last rewarded day, while the VIP extra has not been taken, is
 * relabelled VIP and shows the current VIP tier's extra item and count; rewarded days show the
 * done marks; any other day shows the plain frame without a claim button. SetInfo sets the icons
 * before that choice, with its own layout for a weapon reward on the seventh day.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Excel;
using jalriNor.Achievements;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using jalriNor.Cs;

public class DailyRewardAdapter : AbsListAdapter<DailyRewardInfo>
{
	public DailyRewardAdapter ()
	{
	}
	
	public override void Reset ()
	{
		base.Reset ();
		VipInfo vipInfo = GameData.Instance.GetCurrentVipInfo();
		ItemInfo ii = GameData.Instance.GetItemInfo(vipInfo.daily_extra_id);		
	}
	
	public override void ResetView (int index, GameObject view)
	{
		DailyRewardInfo item = GetItem(index);
		ItemInfo ii = GameData.Instance.GetItemInfo(item.GetRewardId());	
		
		// Rows are zero-based, so index 0 reads "Day 1".
		GetChild<UILabel>(view, "dailybonus_01_day1").text = "Day " + (index + 1);		
		GetChild<UILabel>(view, "dailybonus_01_nub1").text = ItemInfo.GetStr(item.GetRewardCount());
		
		// The tracker is asked by the row index, so row order has to match its day order.
		AbsDaily.DailyState state = Global.Instance.daily.GetDailyState(index);
		// Icons are set before the state branches so the VIP branch can overwrite them.
		SetInfo(view, item, ii, index);
		
		Debug.Log("+++ DailyRewardAdapter.ResetView(): " + index + " " + state.ToString());
		if(state == AbsDaily.DailyState.Available)
		{
			GetChild<UIWidget>(view, "dailybonus_01_done").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_claim").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_claimbtn91").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame02").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame03").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame04").enabled = false;
			
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_frame01"), "UI/2_all_01.frame_buckgoldshop_02");
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_nub1bg"), "UI/2_all_01.bn_yellow_01_P");
			GetChild<UILabel>(view, "dailybonus_01_day1").color = UIStyleManager.Instance.GetColor("Color_Text_02");
			GetChild<UILabel>(view, "dailybonus_01_nub1").color = UIStyleManager.Instance.GetColor("Color_Text_01");
		}
		else if(Global.Instance.daily.GetLastRewardedDay() == index && !Singleton<GameContext>.Instance.GetKvPref<bool>("VIP_REWARDED", false))
		{
    		// Reached only for a day that is not available but is the last rewarded one while the
    		// VIP_REWARDED preference is still false, which turns this row into the VIP claim
    		// slot.
    		GetChild<UILabel>(view, "dailybonus_01_day1").text = "VIP";
			
			//与以上一致
			GetChild<UIWidget>(view, "dailybonus_01_done").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_claim").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_claimbtn91").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame02").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame03").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame04").enabled = false;
    		
			VipInfo vipInfo = GameData.Instance.GetCurrentVipInfo();
			// With zero VIP points the button reads JOIN VIP instead of CLAIM.
			if(vipInfo.vip_point == 0)
			{
				GetChild<UILabel>(view, "dailybonus_01_claim").text = "JOIN VIP";
			}
			else
			{
				GetChild<UILabel>(view, "dailybonus_01_claim").text = "CLAIM";
			}
			
			
			// The VIP extra item's icon and count replace the day's own reward icon and count set
			// above.
			string icon = GameData.Instance.GetItemInfo(vipInfo.daily_extra_id).icon;
			int count = vipInfo.daily_extra_count;
			GetChild<UILabel>(view, "dailybonus_01_nub1").text = count.ToString();
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_gifticon01"), icon);
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_goldicon1"), icon);			
			// gifticon02 is only touched on the seventh row, as in SetInfo.
			if(index == 6)
			{
				NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_gifticon02"), icon);
			}

			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_frame01"), "UI/2_all_01.frame_buckgoldshop_02");
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_nub1bg"), "UI/2_all_01.bn_yellow_01_P");
			GetChild<UILabel>(view, "dailybonus_01_day1").color = UIStyleManager.Instance.GetColor("Color_Text_02");
			GetChild<UILabel>(view, "dailybonus_01_nub1").color = UIStyleManager.Instance.GetColor("Color_Text_01");
		}
		else if(state == AbsDaily.DailyState.Rewarded)
		{
			GetChild<UIWidget>(view, "dailybonus_01_done").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_claim").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_claimbtn91").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame02").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame03").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame04").enabled = true;
			
			// Rewarded rows switch to the mission frame with the two text colours swapped, and
			// show the done mark and fourth frame.
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_frame01"), "UI/2_all_01.frame_mission_01");
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_nub1bg"), "UI/2_all_01.bar_mission_01_di");
			GetChild<UILabel>(view, "dailybonus_01_day1").color = UIStyleManager.Instance.GetColor("Color_Text_01");
			GetChild<UILabel>(view, "dailybonus_01_nub1").color = UIStyleManager.Instance.GetColor("Color_Text_02");
		}
		else
		{
			// Any other state, such as a day not yet reached, gets the same plain frame but no
			// done mark.
			GetChild<UIWidget>(view, "dailybonus_01_done").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_claim").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_claimbtn91").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame02").enabled = true;
			GetChild<UIWidget>(view, "dailybonus_01_frame03").enabled = false;
			GetChild<UIWidget>(view, "dailybonus_01_frame04").enabled = false;
			
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_frame01"), "UI/2_all_01.frame_mission_01");
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_nub1bg"), "UI/2_all_01.bar_mission_01_di");
			GetChild<UILabel>(view, "dailybonus_01_day1").color = UIStyleManager.Instance.GetColor("Color_Text_01");
			GetChild<UILabel>(view, "dailybonus_01_nub1").color = UIStyleManager.Instance.GetColor("Color_Text_02");
		}
	}
	
	private void SetInfo(GameObject view, DailyRewardInfo item, ItemInfo ii, int index)
	{
		// Index 6 is the seventh day; a reward id containing "Weapon" there gets the large gift
		// icon and a fixed weapon name in place of the count.
		if(index == 6 && item.GetRewardId().Contains("Weapon")) //7
		{
			GetChild<UISprite>(view, "dailybonus_01_gifticon01").enabled = false;
			
			GetChild<UISprite>(view, "dailybonus_01_gifticon02").enabled = true;
			
			GetChild<UISprite>(view, "dailybonus_01_goldicon1").enabled = false;
			
			GetChild<UILabel>(view, "dailybonus_01_nub1").enabled = true;
			GetChild<UILabel>(view, "dailybonus_01_nub1").text = "Sniper Rifle SVD";
			
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_gifticon02"), item.GetRewardIcon());
		}
		else
		{
			GetChild<UISprite>(view, "dailybonus_01_gifticon01").enabled = true;
			
			// Only the seventh row has this second gift icon hidden; other rows leave it as it is.
			if(index == 6)
			GetChild<UISprite>(view, "dailybonus_01_gifticon02").enabled = false;
			
			GetChild<UISprite>(view, "dailybonus_01_goldicon1").enabled = true;
			
			GetChild<UILabel>(view, "dailybonus_01_nub1").enabled = true;
			
			NGUIRes.SetSprite(GetChild<UISprite>(view, "dailybonus_01_gifticon01"), item.GetRewardIcon());
			// The gold icon is enabled above and disabled here, so in this branch it ends hidden.
			GetChild<UISprite>(view, "dailybonus_01_goldicon1").enabled = false;
		}
	}
}
