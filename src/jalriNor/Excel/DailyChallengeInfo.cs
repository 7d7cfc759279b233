namespace jalriNor.Excel
{
    /// <summary>A daily challenge, claimable once a day.</summary>
    public class DailyChallengeInfo : ChallengeInfo
    {
    }
}
