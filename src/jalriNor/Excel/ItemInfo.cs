using System.Globalization;

namespace jalriNor.Excel
{
    /// <summary>An item the player holds: currencies, energy, power-ups, experience, and also weapons and paints.</summary>
    public class ItemInfo
    {
        public string ID;
        public string name;
        public string icon;
        public int count;
        public int count_limit;
        /// <summary>The item id of the currency it is bought with.</summary>
        public string price;
        public int price_count;
        public string tips;

        public string GetCountStr()
        {
            return GetStr(count);
        }

        public static string GetStr(int n)
        {
            return n.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
