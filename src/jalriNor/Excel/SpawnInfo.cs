namespace jalriNor.Excel
{
    /// <summary>Something placed in a mission at (x, y, z); the mission's targets are tagged "Target".</summary>
    public class SpawnInfo
    {
        public string ID;
        public string mission_id;
        public string tag;
        public float x;
        public float y;
        public float z;
    }
}
