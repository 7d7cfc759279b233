/*
 * The ChallengeAdapter base fixed to DailyChallengeInfo rows, adding nothing.
 */
using jalriNor.Excel;

public class DailyChallengeAdapter : ChallengeAdapter<DailyChallengeInfo>
{
}
