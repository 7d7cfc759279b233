namespace jalriNor.Excel
{
    /// <summary>A player level, reached at exp experience (item "itemexp"); type and count are its reward.</summary>
    public class Levelup
    {
        public string ID;
        public int level;
        public int exp;
        public string type;
        public int count;
        public string rank;
    }
}
