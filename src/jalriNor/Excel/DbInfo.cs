namespace jalriNor.Excel
{
    /// <summary>The stored data version (row "version").</summary>
    public class DbInfo
    {
        public string ID;
        public string value;
    }
}
