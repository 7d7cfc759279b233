namespace jalriNor.Excel
{
    /// <summary>
    /// One level of a weapon part; level 0 is the part as it comes. The stats are what the level adds. Reaching
    /// it costs price of price_type and takes cd seconds, which cd_price of cd_price_type skips (0: by video).
    /// </summary>
    public class WeaponUpgrade
    {
        public string ID;
        public string weapon_id;
        public string part;
        public int level;
        public int damage;
        public int reload;
        public int zoom;
        public int stability;
        public int cart;
        public int rating;
        public string price_type;
        public int price;
        public int cd;
        public string cd_price_type;
        public int cd_price;

        public int GetCd()
        {
            return cd;
        }

        /// <summary>Its timer runs or has ended and is not yet completed.</summary>
        public bool IsUpgrading()
        {
            return TimeProvider.Instance.GetBgTimer(ID) != null;
        }

        public string GetCdPriceType()
        {
            return cd_price_type;
        }

        public int GetCdPrice()
        {
            return cd_price;
        }
    }
}
