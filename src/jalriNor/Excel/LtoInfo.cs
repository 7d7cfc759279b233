using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Legion;

namespace jalriNor.Excel
{
    /// <summary>
    /// A limited-time offer. While offered with a time (hours), the background timer "TIMER_LTO_" + key counts
    /// down; the offer ends when it is done. price is "USD" (bought through the platform) or a currency item id.
    /// </summary>
    public class LtoInfo
    {
        public string ID;
        public string key;
        public string name;
        public int kind;
        public string price;
        public int price_count;
        public int product_index;
        public string discount;
        /// <summary>"itemId:count,itemId:count"</summary>
        public string items;
        public int time;
        public bool is_offering;

        [Column(Ignore = true)]
        public TimeProvider.BgTimer bgTimer;

        private string TimerKey
        {
            get { return "TIMER_LTO_" + key; }
        }

        /// <summary>Ends the offer once its timer is done.</summary>
        public void Init()
        {
            bgTimer = TimeProvider.Instance.GetBgTimer(TimerKey);
            if (is_offering && bgTimer != null && bgTimer.IsDone())
            {
                Offering(false);
            }
        }

        public void Offering(bool offering)
        {
            is_offering = offering;
            if (!offering)
            {
                TimeProvider.Instance.RemoveBgTimer(TimerKey);
            }
            else if (time > 0 && TimeProvider.Instance.GetBgTimer(TimerKey) == null)
            {
                TimeProvider.Instance.AddOrUpdateBgTimer(TimerKey, time, 0, 0, key);
            }
            bgTimer = TimeProvider.Instance.GetBgTimer(TimerKey);
            GameData.Instance.Update(this);
            DoodleLegion.Instance.EventPost(this);
        }

        public string GetTimeStr()
        {
            return is_offering && bgTimer != null && !bgTimer.IsDone() ? bgTimer.GetTimeStr() : string.Empty;
        }
    }
}
