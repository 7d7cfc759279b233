namespace jalriNor.Excel
{
    /// <summary>A VIP tier, reached at vip_point points (GameContext.st_vippoint).</summary>
    public class VipInfo
    {
        public string ID;
        public string name;
        public int vip_point;
        public string daily_extra_id;
        public int daily_extra_count;
        public float diamond_extra;
        public float mission_extra;
        public string description;
    }
}
