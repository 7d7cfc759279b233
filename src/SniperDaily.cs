using jalriNor.Achievements;
using jalriNor.Excel;

/// <summary>The seven-day login rewards of DailyRewardInfo; a rewarded day also makes the VIP extra claimable again.</summary>
public class SniperDaily : AbsDaily
{
	public SniperDaily() : base(7)
	{
	}

	public override bool RewardOne(int day)
	{
		if (!base.RewardOne(day))
		{
			return false;
		}
		DailyRewardInfo info = GameData.Instance.GetDailyRewardInfo(day);
		GameData.Instance.UpdateItemInfo(info.GetRewardId(), info.GetRewardCount(), true);
		GameContext.Instance.SetKvPref("VIP_REWARDED", false);
		return true;
	}
}
