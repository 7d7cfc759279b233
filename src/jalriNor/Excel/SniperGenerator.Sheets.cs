/*
 * Part of SniperGenerator that fixes its version number and the list of tables it writes.
 */
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    public partial class SniperGenerator
    {
        public override int GetVersion()
        {
            return 2;
        }

        /// <summary>
        /// Sheets are generated in this fixed order through Generate, each with the same upgrade
        /// flag. The festival and event rows come last from their own methods, which get no upgrade
        /// flag.
        /// </summary>
        protected override void GenerateTables(IOrm orm, bool upgrade)
        {
            Generate<ItemInfo>(orm, upgrade);
            Generate<WeaponInfo>(orm, upgrade);
            Generate<WeaponUpgrade>(orm, upgrade);
            Generate<PaintInfo>(orm, upgrade);
            Generate<LtoInfo>(orm, upgrade);
            Generate<VipInfo>(orm, upgrade);
            Generate<Levelup>(orm, upgrade);
            Generate<DailyRewardInfo>(orm, upgrade);
            Generate<AchievementInfo>(orm, upgrade);
            Generate<DailyChallengeInfo>(orm, upgrade);
            Generate<MissionInfo>(orm, upgrade);
            Generate<SpawnInfo>(orm, upgrade);
            Generate<GuideInfo>(orm, upgrade);
            Generate<Bucks>(orm, upgrade);
            Generate<Golds>(orm, upgrade);
            GenerateFestivalInfo(orm);
            GenerateEventInfo(orm);
        }
    }
}
