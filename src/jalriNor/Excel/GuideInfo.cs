namespace jalriNor.Excel
{
    /// <summary>A guide shown on the panel named by state; pack_type and btn_action/btn_txt as AbsSniperPanelState reads them.</summary>
    public class GuideInfo
    {
        public string ID;
        public string state;
        public int pack_type;
        public string title;
        public string btn_action;
        public string btn_txt;
        public bool isDone;
    }
}
