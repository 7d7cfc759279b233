/*
 * The ChallengeAdapter base fixed to AchievementInfo rows, adding nothing.
 */
using jalriNor.Excel;

public class AchievementAdapter : ChallengeAdapter<AchievementInfo>
{
}
