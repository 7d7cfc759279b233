/*
 * Runs the game's data rules end to end against a real SQLite file. The constructor points
 * persistentDataPath at a new folder, generates the sniper database there, and initialises the
 * shared GameData from it. Each test then drives GameData, GameContext and the row objects. It
 * checks both in-memory values and, through Stored, what reached disk. Timer-driven steps sleep
 * past the timer and call Engine.Frame before asserting. GameContext is a shared instance, so a
 * test that changes a context setting puts it back itself.
 */
using System.Threading;
using jalriNor.Achievements;
using jalriNor.Datas.Sqlites.YxSqlite;
using jalriNor.Excel;
using jalriNor.Legion;
using UnityEngine;
using Xunit;

/// <summary>The data rules, in-process: each test has a fresh data folder and database.</summary>
public class DataTests
{
	string db;
	YxSqliteOrmHelper orm;
	GameData data = GameData.Instance;
	GameContext context = GameContext.Instance;

	/// <summary>
	/// Generate must run before Init, so that Init reads filled tables rather than an empty
	/// database.
	/// </summary>
	public DataTests()
	{
		string dir = Host.NewDataDir();
		Application.persistentDataPath = dir;
		db = Path.Combine(dir, "sniper.db");
		orm = new YxSqliteOrmHelper(db);
		new SniperGenerator().Generate(orm);
		data.Init(orm);
	}

	// The row as stored, read through a second connection.
	T Stored<T>(Func<T, bool> match) where T : new()
	{
		// A new helper on the same file bypasses the rows GameData keeps in memory, so a match
		// proves the change was written to the database.
		return new YxSqliteOrmHelper(db).SelectAll<T>().First(match);
	}

	int Count(string item)
	{
		return data.GetItemInfo(item).count;
	}

	[Fact]
	public void Generate_FillsNewDatabase_AndUpgradesOldOne()
	{
		// Baseline after a fresh Generate: 12 items, 2 festivals, event_group filled, and the
		// DbInfo version row at "2".
		Assert.Equal(12, data.SelectAll<ItemInfo>().Count);
		Assert.Equal(2, orm.SelectAll<FestivalInfo>().Count);
		Assert.Equal("GROUP MATCH", orm.SelectAll<EventInfo>().First(e => e.ID == "EventInfo_03").event_group);
		Assert.Equal("2", orm.SelectAll<DbInfo>()[0].value);

		// A current database is left as it is.
		YxSqliteHelper sql = orm.sqliteHelper;
		// The database is already at version 2, so the second Generate must not overwrite this
		// hand edit.
		sql.ExecuteNonQuery("UPDATE FestivalInfo SET name=@p0 WHERE ID=@p1", "OLD", "FestivalInfo_01");
		new SniperGenerator().Generate(orm);
		Assert.Equal("OLD", Stored<FestivalInfo>(f => f.ID == "FestivalInfo_01").name);

		// An old one: missing rows come back, rows are refreshed in place, event_group is added.
		sql.ExecuteNonQuery("UPDATE DbInfo SET value=@p0", "1");
		sql.ExecuteNonQuery("DELETE FROM FestivalInfo WHERE ID=@p0", "FestivalInfo_02");
		sql.ExecuteNonQuery("DELETE FROM EventInfo WHERE ID=@p0", "EventInfo_06");
		sql.ExecuteNonQuery("ALTER TABLE EventInfo DROP COLUMN event_group");
		sql.ExecuteNonQuery("DELETE FROM ItemInfo WHERE ID=@p0", "item06");
		sql.ExecuteNonQuery("UPDATE WeaponInfo SET name=@p0, partMuzzleLevel=@p1 WHERE ID=@p2", "old", 1, "WeaponInfo_01");
		new SniperGenerator().Generate(orm);

		Assert.Equal("EASTER", Stored<FestivalInfo>(f => f.ID == "FestivalInfo_01").name);
		Assert.Equal("WORLD CUP", Stored<FestivalInfo>(f => f.ID == "FestivalInfo_02").name);
		Assert.Equal("FINAL", Stored<EventInfo>(e => e.ID == "EventInfo_06").event_group);
		Assert.Equal("GROUP MATCH", Stored<EventInfo>(e => e.ID == "EventInfo_03").event_group);
		Assert.Equal("Eagle Eye", Stored<ItemInfo>(i => i.ID == "item06").name);
		WeaponInfo weapon = Stored<WeaponInfo>(w => w.ID == "WeaponInfo_01");
		// The upgrade refreshes the weapon's name but keeps partMuzzleLevel at 1, so player
		// progress survives the refresh.
		Assert.Equal(("Sniper Rifle M24", 1), (weapon.name, weapon.partMuzzleLevel));
		Assert.Equal("2", Stored<DbInfo>(d => true).value);

		// A database without its version is old too.
		sql.ExecuteNonQuery("DROP TABLE DbInfo");
		sql.ExecuteNonQuery("DELETE FROM ItemInfo WHERE ID=@p0", "item06");
		new SniperGenerator().Generate(orm);
		Assert.Equal("Eagle Eye", Stored<ItemInfo>(i => i.ID == "item06").name);
	}

	[Fact]
	public void WeaponInfo_StatsPartsChecksAndState()
	{
		WeaponInfo sniper = data.GetWeaponInfo("WeaponInfo_01");
		// Fresh sniper: 40 damage, muzzle at level 1 of 3, not yet at its upper limit.
		Assert.Equal((40, "1/3", 3, false), (sniper.GetDamageCurrent(), sniper.PartMuzzleStr(), sniper.GetPartMaxLevel("muzzle"), sniper.IsUpperLimit("muzzle")));
		Assert.Equal((0.4f, 0.5f), (sniper.GetDamageProgress(), sniper.GetDamageProgressNext("muzzle")));

		// The paint counts once held; part levels add what their upgrades add.
		data.UpdateItemInfo("PaintInfo_01", 1, true);
		sniper.partMuzzleLevel = 2;
		data.WeaponInfoCalc(sniper);
		Assert.Equal((65, 60, 45), (sniper.GetDamageCurrent(), sniper.damageMax, sniper.GetStabilityCurrent()));
		// The test set muzzle level 2 directly, without Upgrade; IsUpperLimit is still true for
		// the muzzle, but the weapon as a whole is not maxed.
		Assert.True(sniper.IsUpperLimit("muzzle"));
		Assert.False(sniper.IsPartsMax());

		// Recommendations: with its muzzle the pistol meets damage 30, not cart 14, which the magazine raises.
		List<MissionInfo.RecommendInfo> recommends = data.SelectAll<MissionInfo>().First(m => m.ID == "MissionInfo_02").GetRecommendInfos();
		WeaponInfo pistol = data.GetWeaponInfo("WeaponInfo_04");
		pistol.partMuzzleLevel = 1;
		data.WeaponInfoCalc(pistol);
		// With the muzzle raised to 1 the pistol passes the damage recommendation, so Check names
		// the magazine as the part still lacking.
		Assert.Equal("magazine", pistol.Check(recommends));
		Assert.Equal("muzzle", sniper.GetNextPart(recommends[0]));

		WeaponInfo svd = data.GetWeaponInfo("WeaponInfo_03");
		Assert.True(svd.IsVIPInavailable());
		// At 100 VIP points the SVD stops being VIP-locked.
		context.st_vippoint = 100;
		Assert.False(svd.IsVIPInavailable());

		Assert.Equal((true, false), (sniper.IsOwned(), svd.IsOwned()));
		// A weapon gained counts among those owned, and its rating may be the best.
		data.UpdateItemInfo(svd.ID, 1, true);
		// Gaining the SVD raises the owned-weapon count to 4 and the highest rating to 150. It is
		// taken back at once, so the equip checks below run with the starting weapons.
		Assert.Equal((4, 150), (context.st_weapon_owned, context.st_highest_rating));
		data.UpdateItemInfo(svd.ID, -1, true);
		Assert.Equal((true, false), (sniper.IsEquiped(), svd.IsEquiped()));
		// Equipping goes through the PLAYER_EQUIPED_SNIPER key, which moves the equipped flag from
		// the sniper to the SVD.
		context.SetKvPref("PLAYER_EQUIPED_SNIPER", svd.ID);
		Assert.Equal((false, true), (sniper.IsEquiped(), svd.IsEquiped()));
		Assert.Same(svd, data.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER));

		Assert.False(svd.IsLto());
		// Starting the SVD's own offer makes the weapon count as a limited-time offer.
		data.GetLtoInfoByKey(svd.ID).Offering(true);
		Assert.True(svd.IsLto());
	}

	[Fact]
	public void Upgrade_PaysStartsTimer_LevelRisesWhenItEnds_OrByGoldOrVideo()
	{
		WeaponInfo sniper = data.GetWeaponInfo("WeaponInfo_01");
		Assert.True(sniper.Upgrade("muzzle"));
		// Starting the muzzle upgrade takes 100 of item01 (500 to 400) at once. The level stays 0
		// while the timer runs.
		Assert.Equal((400, 0, true, 1), (Count("item01"), sniper.partMuzzleLevel, sniper.IsUpgrading("muzzle"), context.st_weapon_upgrade));
		// The level-1 timer has to run out, and a frame has to pass, before the level rises to 1
		// and the rating to 110.
		Thread.Sleep(1100);
		Engine.Frame();
		Assert.Equal((1, false, 110), (sniper.partMuzzleLevel, sniper.IsUpgrading("muzzle"), context.st_highest_rating));
		Assert.Equal(1, Stored<WeaponInfo>(w => w.ID == sniper.ID).partMuzzleLevel);

		// Level 2 takes 600 s; finishing now costs 10 gold.
		Assert.Equal(600, sniper.GetPartLevelUpgradeTime("muzzle"));
		Assert.True(sniper.Upgrade("muzzle"));
		// FinishNow skips the 600 s wait for 10 of item02 (50 to 40) and raises the level at once.
		Assert.True(sniper.FinishNow("muzzle"));
		Assert.Equal((2, 40, false), (sniper.partMuzzleLevel, Count("item02"), sniper.IsUpgrading("muzzle")));

		// The body finishes by video: nothing happens until the ad reports the video watched.
		Assert.True(sniper.Upgrade("body"));
		Assert.True(sniper.FinishNow("body"));
		// For the body, FinishNow only asks for a video, so the level is still 0 until
		// OnVideoComplete arrives.
		Assert.Equal(0, sniper.partBodyLevel);
		AdVedioCallBack.Instance.OnVideoComplete("28");
		Assert.Equal((1, false), (sniper.partBodyLevel, sniper.IsUpgrading("body")));

		// Without the cash nothing starts.
		Assert.True(sniper.Upgrade("scope"));
		// The scope upgrade takes the remaining item01 to 0, so the magazine upgrade cannot be
		// paid for and is refused.
		Assert.False(sniper.Upgrade("magazine"));
		Assert.Equal((0, false), (Count("item01"), sniper.IsUpgrading("magazine")));
	}

	[Fact]
	public void Energy_ComesBackThroughItsTimer_AndFillsForGold()
	{
		// Energy drops from 10 to 7 so that the energy timer has something to refill.
		data.UpdateItemInfo("item03", -3, true);
		// A 1 s cooldown lets one tick happen within the sleep below. It is reset to 300 in
		// finally because the context outlives this test.
		context.energy_cd = 1;
		try
		{
			Global.ResetEnergyTimer();
			Assert.Equal("item03", TimeProvider.Instance.GetBgTimer("TIMER_ENERGY").tag);
			Thread.Sleep(1100);
			Engine.Frame();
			// One tick adds one energy (7 to 8). Since energy is still below full, the timer has
			// already started again.
			Assert.Equal(8, Count("item03"));
			Assert.False(TimeProvider.Instance.GetBgTimer("TIMER_ENERGY").IsDone());
		}
		finally
		{
			context.energy_cd = 300;
		}

		Assert.Equal(4, data.GetEnergyCostCount());
		Assert.True(data.FillEnergy());
		// Two energy are missing and the fill costs 4 gold, so item02 goes from 50 to 46 and
		// energy is full at 10.
		Assert.Equal((10, 46, true), (Count("item03"), Count("item02"), data.IsEnergyFull()));

		data.UpdateItemInfo("item02", -46, true);
		data.UpdateItemInfo("item03", -5, true);
		// With no gold left the fill is refused, and energy stays at 5.
		Assert.False(data.FillEnergy());
		Assert.Equal(5, Count("item03"));
	}

	[Fact]
	public void LevelAndVip_FollowExperienceAndPoints()
	{
		Assert.Equal((1, 0f), (data.GetCurrentLevelup().level, data.GetLevelupProgress()));
		data.UpdateItemInfo("itemexp", 150, true);
		// 150 experience puts the player at level 2, a quarter of the way to level 3.
		Assert.Equal((2, 3, 0.25f), (data.GetCurrentLevelup().level, data.GetNextLevelup().level, data.GetLevelupProgress()));
		data.UpdateItemInfo("itemexp", 1000, true);
		// After a large gain, the next level is the current one and progress reads 1, so the
		// table's top level caps both.
		Assert.Same(data.GetCurrentLevelup(), data.GetNextLevelup());
		Assert.Equal(1f, data.GetLevelupProgress());

		Assert.Equal(("0", 100), (data.GetVipName(), data.GetNextVipInfo().vip_point));
		context.st_vippoint = 600;
		Assert.Equal(("2", "VIP2"), (data.GetVipName(), data.GetCurrentVipInfo().name));
		// Offsets 2 and 3 from the current VIP level resolve to the same row.
		Assert.Same(data.GetVipInfoOffset(2), data.GetVipInfoOffset(3));
		data.VipReward();
		// The VIP reward adds 10 of item02, from 50 to 60.
		Assert.Equal(60, Count("item02"));
	}

	[Fact]
	public void ItemChanges_ArePostedAndStored_RowsAreShared()
	{
		ItemInfo posted = null;
		Action<ItemInfo> onItem = i => posted = i;
		// The handler is removed right after the change, so only the posting from this one update
		// is seen.
		DoodleLegion.Instance.EventRegister(onItem);
		data.UpdateItemInfo("item01", 25, true);
		DoodleLegion.Instance.EventUnregister(onItem);
		// The posted item is the very object GameData holds, not a copy.
		Assert.Same(data.GetItemInfo("item01"), posted);
		Assert.Equal(525, Stored<ItemInfo>(i => i.ID == "item01").count);

		MissionInfo mission = data.SelectAll<MissionInfo>()[0];
		mission.is_done = true;
		data.Update(mission);
		Assert.True(Stored<MissionInfo>(m => m.ID == mission.ID).is_done);
	}

	[Fact]
	public void Offers_PaidInGoldGrant_UsdWaitsForThePlatform()
	{
		LtoInfo sale = data.GetLtoInfoByKey("Sale_01");
		sale.Offering(true);
		Assert.True(data.IsOffering(3));
		// While a type-3 offer is running, no other type-3 offer is drawn at random.
		Assert.Null(data.RandomLtoInfo(3));
		Assert.NotEqual("", sale.GetTimeStr());
		Assert.Contains(sale, data.GetOfferingLtoInfosWithoutWeapon());

		Assert.True(data.BuyLtoInfo(sale));
		Assert.Equal((20, 4, false), (Count("item02"), Count("item04"), sale.is_offering));
		// A bought offer stops being offered, so buying it again fails.
		Assert.False(data.BuyLtoInfo(sale));

		LtoInfo luxury = data.GetLtoInfoByKey("Luxury_01");
		Assert.True(data.BuyLtoInfo(luxury));
		// The luxury pack is paid in USD. Buying it leaves item02 and item05 as they were, and the
		// bundle's contents are listed separately.
		Assert.Equal((20, 4), (Count("item02"), Count("item05")));
		Assert.Equal(new[] { 200, 5, 5 }, data.GetItemInfos(luxury).Select(i => i.count));
	}

	[Fact]
	public void Guides_ComeInOrder_UntilTriggered()
	{
		GuideInfo first = data.GetAvailableGuideInfo("MainState");
		Assert.Equal(("Newbie Pack", 1), (first.title, first.pack_type));
		// Triggering the first guide marks it done on disk and makes pack type 2 the next one for
		// MainState.
		data.TriggerGuideInfo(first);
		Assert.Equal(2, data.GetAvailableGuideInfo("MainState").pack_type);
		Assert.True(Stored<GuideInfo>(g => g.ID == first.ID).isDone);
		Assert.Null(data.GetAvailableGuideInfo("PlayingState"));
	}

	[Fact]
	public void AchievementsAndDailyChallenges_BecomeClaimableByTheirConditions()
	{
		Assert.False(data.IsAvailableAchievement() || data.IsAvailableDailyChallenge());
		// One more mission completion meets the first achievement's condition. Once that
		// achievement is marked rewarded, nothing is claimable again.
		context.st_mission_complete += 1;
		Assert.True(data.IsAvailableAchievement());
		data.GetAchievementInfos()[0].is_rewarded = true;
		Assert.False(data.IsAvailableAchievement());

		context.daily_mission_complete = true;
		Assert.True(data.IsAvailableDailyChallenge());
		// A new day starts the challenges afresh.
		context.SetKvPref("DAILY_CHALLENGE_DAY", "2000-01-01");
		data.Init(orm);
		Assert.False(data.IsAvailableDailyChallenge());
	}

	[Fact]
	public void Missions_TriggersMatchTheirTargets_AndFollowEachOther()
	{
		foreach (MissionInfo mission in data.SelectAll<MissionInfo>())
		{
			GameContextBoolExpression win = GameContextBoolExpression.Get(mission.win_trigger);
			Assert.Equal("og_kill_target_count", win.gameContextKeys[0]);
			// Each mission's win trigger compares og_kill_target_count with the number of spawns
			// tagged Target in that mission.
			Assert.Equal(data.GetSpawnInfos(mission.ID).Count(s => s.tag == "Target"), int.Parse(win.values[1]));
		}
		// Both comparisons must hold: og_a>=2 passes at 2, and og_b<1 fails once og_b is 1.
		GameContextBoolExpression both = GameContextBoolExpression.Get("og_a>=2&&og_b<1");
		context.SetKv("og_a", 2);
		Assert.True(both.Evaluate());
		context.SetKv("og_b", 1);
		Assert.False(both.Evaluate());

		MissionInfo first = data.SelectAll<MissionInfo>()[0];
		Assert.Equal("MissionInfo_02", data.GetNextMissionInfo(first).ID);
		// There are three missions in a chain, and the third has no next mission.
		Assert.Null(data.GetNextMissionInfo(data.GetNextMissionInfo(data.GetNextMissionInfo(first))));
		Assert.True(data.IsMissionUnlock("daily"));
	}

	[Fact]
	public void Daily_OneDayAfterAnother_OncePerCalendarDay()
	{
		SniperDaily daily = new SniperDaily();
		Assert.Equal((1, AbsDaily.DailyState.Available, AbsDaily.DailyState.Locked), (daily.GetAvailableDayCount(), daily.GetDailyState(0), daily.GetDailyState(1)));
		// Day 1 cannot be claimed before day 0. Claiming day 0 adds 100 of item01 (500 to 600) and
		// uses up today's claim.
		Assert.False(daily.RewardOne(1));
		Assert.True(daily.RewardOne(0));
		Assert.Equal((600, 0, 0), (Count("item01"), daily.GetLastRewardedDay(), daily.GetAvailableDayCount()));
		Assert.False(daily.RewardOne(1));

		// Moving the stored DAILY_DATE to a past day opens day 1, while day 0 stays rewarded.
		PlayerPrefs.SetString("DAILY_DATE", "2000-01-01");
		Assert.Equal(AbsDaily.DailyState.Available, daily.GetDailyState(1));
		Assert.Equal(AbsDaily.DailyState.Rewarded, daily.GetDailyState(0));
	}
}
