/*
 * Row class for the daily reward sheet. The getters return its fields, and the icon comes from
 * GameData's item info for reward_id.
 */
namespace jalriNor.Excel
{
    /// <summary>The login reward of one day of the seven.</summary>
    public class DailyRewardInfo
    {
        public string ID;
        public string reward_id;
        public int reward_count;

        public string GetRewardId()
        {
            return reward_id;
        }

        public int GetRewardCount()
        {
            return reward_count;
        }

        public string GetRewardIcon()
        {
            return GameData.Instance.GetItemInfo(reward_id).icon;
        }
    }
}
