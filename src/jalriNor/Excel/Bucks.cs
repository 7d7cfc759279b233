namespace jalriNor.Excel
{
    /// <summary>A cash (item01) pack sold through the platform.</summary>
    public class Bucks
    {
        public string ID;
        public int count;
        public float price_dollars;
        public int vip_point;
        public string icon;
    }
}
