/*
 * Row class for the mission sheet; it also splits the recommend string into RecommendInfo pairs.
 */
using System.Collections.Generic;

namespace jalriNor.Excel
{
    /// <summary>
    /// A mission. win_trigger and fail_trigger are GameContextBoolExpression conditions; recommend lists the
    /// recommendations as "key:value,key:value" (KEY_* stat keys or item ids).
    /// </summary>
    public class MissionInfo
    {
        public class RecommendInfo
        {
            public string key;
            public int value;
        }

        public string ID;
        public string name;
        public string description;
        public string description_fail;
        public int mission_group;
        public int type;
        public int weapon_type;
        public string win_trigger;
        public string fail_trigger;
        public string recommend;
        public int reward_num;
        public int exp;
        public bool is_done;
        public bool is_locked;

        public List<RecommendInfo> GetRecommendInfos()
        {
            List<RecommendInfo> infos = new List<RecommendInfo>();
            // A null or empty recommend gives an empty list, and empty entries from doubled commas
            // are dropped. For example, "KEY_DAMAGE:40,item_a:1" gives (KEY_DAMAGE, 40) and
            // (item_a, 1).
            foreach (string pair in (recommend ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(':');
                // A pair with no colon, or with a non-integer value, throws; parts after a second
                // colon are ignored.
                infos.Add(new RecommendInfo { key = kv[0], value = int.Parse(kv[1]) });
            }
            return infos;
        }
    }
}
