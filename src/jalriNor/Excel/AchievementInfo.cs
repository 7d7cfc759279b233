namespace jalriNor.Excel
{
    /// <summary>An achievement, claimable once its condition (a GameContextBoolExpression) holds.</summary>
    public class AchievementInfo
    {
        public string id;
        public string name;
        public string description;
        public string condition;
        public string reward_id;
        public int reward_count;
        public bool is_rewarded;

        public bool IsAvailable()
        {
            return !is_rewarded && GameContextBoolExpression.Get(condition).Evaluate();
        }
    }
}
