namespace jalriNor.Excel
{
    /// <summary>A gold (item02) pack sold through the platform.</summary>
    public class Golds
    {
        public string ID;
        public int count;
        public float price_dollars;
        public int vip_point;
        public string icon;
    }
}
