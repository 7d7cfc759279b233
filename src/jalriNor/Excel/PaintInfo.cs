namespace jalriNor.Excel
{
    /// <summary>A paint for one weapon; its stat bonuses count while the player holds the paint item.</summary>
    public class PaintInfo
    {
        public string ID;
        public string name;
        public string weapon_id;
        public int damage;
        public int reload;
        public int zoom;
        public int stability;
        public int cart;
        public int rating_init;
        public bool recharge;

        public bool IsAavailable()
        {
            return GameData.Instance.GetItemInfo(ID).count > 0;
        }
    }
}
