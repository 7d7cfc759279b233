namespace jalriNor.Excel
{
    /// <summary>A reward claimable once its condition (a GameContextBoolExpression) holds: the shape of achievements and daily challenges.</summary>
    public abstract class ChallengeInfo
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
