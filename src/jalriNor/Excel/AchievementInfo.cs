namespace jalriNor.Excel
{
    /// <summary>An achievement, claimable once.</summary>
    public class AchievementInfo : ChallengeInfo
    {
    }
}
