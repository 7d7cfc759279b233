/*
 * Drives the game's economy screens through Host with scripted clicks and waits, then checks the
 * text that each "show" prints. Each test first prepares a data folder, either by appending
 * PlayerPrefs lines through Prefs or by editing the game's SQLite database through Sql. It then
 * runs a script and cuts the output into one chunk per show with Shows. When the database is
 * missing, Sql does a first run itself and marks every guide done, so tutorials stay out of later
 * scripts. All state lives in the folder, so a second Run on the same folder starts from what the
 * first one saved.
 */
using jalriNor.Datas.Sqlites.YxSqlite;
using Xunit;

/// <summary>The economy screens through the host: daily bonus, rewards, player info, shop, power-ups, energy, recharge.</summary>
public class EconomyTests
{
	// Once the main tutorial is done (after the first run) the daily dialog opens by itself: close it.
	const string CloseDaily = "wait 2\nclick dailybonus_01_close\nwait 1\n";

	// A fresh data folder (no recharge offer) with these prefs lines ("type\tkey\tvalue").
	static string Prefs(params string[] lines)
	{
		string dir = Host.NoRechargeDataDir();
		// Appending keeps whatever prefs the fresh folder already holds. In these tests the type
		// column is i for whole numbers and s for text such as dates.
		File.AppendAllLines(Path.Combine(dir, "PlayerPrefs.txt"), lines);
		return dir;
	}

	// Runs SQL with parameters @p0.. on the game's database, made by a first run (guides then marked seen) when missing.
	static void Sql(string dir, string sql, params object[] values)
	{
		// A missing GuideInfo table is taken as the sign that the game has not yet built its
		// database in this folder.
		YxSqliteOrmHelper orm = new YxSqliteOrmHelper(Path.Combine(dir, "sniper.db"));
		if (!orm.IsTableExist<jalriNor.Excel.GuideInfo>())
		{
			// An empty script only starts the game once, which creates the database file that orm
			// then reads.
			Host.Run("", dir);
			// The update has no WHERE clause, so every guide row is marked done and none of them
			// opens in later runs.
			orm.sqliteHelper.ExecuteNonQuery("UPDATE GuideInfo SET isDone=@p0", 1);
		}
		// The values bind to @p0, @p1 and onward in the order they are given.
		orm.sqliteHelper.ExecuteNonQuery(sql, values);
	}

	// What each "show" printed: [1] is the first.
	static string[] Shows(string script, string dir)
	{
		// Index 0 holds whatever was printed before the first show, which is why callers start at
		// 1.
		return Host.Run(script, dir).Split("state: ");
	}

	[Fact]
	public void Daily_ClaimGrantsAndRedraws_ThenSendsPlayerWithoutVipToVipPage()
	{
		// A claim on a locked day grants nothing and counts no day.
		string dir = Host.NewDataDir();
		// Trace: s[1] is the daily list. The click on locked day 001 does nothing, and claiming
		// day 000 gives s[2], a reward of x100 that lifts cash from 500 to 600. Collecting the
		// reward redraws the list as s[3], where day 000 has turned into the VIP offer. Its JOIN
		// VIP button leads to player info as s[4].
		string[] s = Shows("click main_dailybutton\nwait 1\nshow\nclick DailyRewardInfo001/dailybonus_01_claimbtn91\nclick DailyRewardInfo000/dailybonus_01_claimbtn91\nwait 1\nshow\n"
			+ "click reward_01_okbtn\nwait 1\nshow\nclick DailyRewardInfo000/dailybonus_01_claimbtn91\nwait 1\nshow\n", dir);
		Assert.StartsWith("DailyState", s[1]);
		Assert.Contains("DailyRewardInfo000/dailybonus_01_day1 = Day 1", s[1]);
		Assert.Contains("DailyRewardInfo000/dailybonus_01_claim = ", s[1]);
		Assert.DoesNotContain("DailyRewardInfo001/dailybonus_01_claim", s[1]);
		Assert.Contains("DailyRewardInfo006/dailybonus_01_nub1 = Sniper Rifle SVD", s[1]);
		Assert.StartsWith("RewardState", s[2]);
		Assert.Contains("reward_reward01count = x100", s[2]);
		Assert.Contains("reward_01_oklabel = COLLECT", s[2]);
		Assert.Contains("main_cash_num = 600", s[2]);
		Assert.Contains("DailyRewardInfo000/dailybonus_01_day1 = VIP", s[3]);
		Assert.Contains("DailyRewardInfo000/dailybonus_01_claim = JOIN VIP", s[3]);
		Assert.StartsWith("PlayerInfoState", s[4]);
		Assert.Contains("VIP_current/VIP_title = VIP0", s[4]);
		// The claim counts exactly one game day; the click on the locked day adds none.
		Assert.Contains("i\tst_game_day\t1\n", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void Daily_WeaponDayOpensWeaponScreen_VipExtraOnce_StatesKept()
	{
		// With DAILY_LAST at 5 and an older DAILY_DATE, day 000 shows done and the row at index
		// 006 is the one that can be claimed.
		string dir = Prefs("i\tDAILY_LAST\t5", "s\tDAILY_DATE\t2000-01-01", "i\tst_vippoint\t100");
		// The first click on 006 opens the weapon screen instead (s[2]). After back, the same
		// button reads CLAIM and pays x5, so gold goes from 50 to 55. A second claim after
		// collecting leaves gold at 55, which means the VIP extra is paid only once.
		string[] s = Shows("click main_dailybutton\nwait 1\nshow\nclick DailyRewardInfo006/dailybonus_01_claimbtn91\nwait 1\nshow\nback\nwait 1\n"
			+ "click main_dailybutton\nwait 1\nshow\nclick DailyRewardInfo006/dailybonus_01_claimbtn91\nwait 1\nshow\n"
			+ "click reward_01_okbtn\nwait 1\nclick DailyRewardInfo006/dailybonus_01_claimbtn91\nwait 1\nshow\n", dir);
		Assert.Contains("DailyRewardInfo000/dailybonus_01_done", s[1]);
		Assert.Contains("DailyRewardInfo006/dailybonus_01_claim", s[1]);
		Assert.StartsWith("WeaponSelectState", s[2]);
		Assert.Contains("DailyRewardInfo006/dailybonus_01_claim = CLAIM", s[3]);
		Assert.StartsWith("RewardState", s[4]);
		Assert.Contains("reward_reward01count = x5", s[4]);
		Assert.Contains("main_gold_num = 55", s[4]);
		Assert.StartsWith("DailyState", s[5]);
		Assert.Contains("main_gold_num = 55", s[5]);

		// A new run on the same folder must still show 006 done with no claim button, which proves
		// the claimed state was saved.
		s = Shows(CloseDaily + "click main_dailybutton\nwait 1\nshow\n", dir);
		Assert.Contains("DailyRewardInfo006/dailybonus_01_done", s[1]);
		Assert.DoesNotContain("dailybonus_01_claim", s[1]);
	}

	[Fact]
	public void Reward_ShowsFiveOfMore_PaintLeadsToPaint_WeaponToUpgrade()
	{
		string dir = Host.NewDataDir();
		// With six items in the offer, the fifth reward slot shows item01's count of 7. A paint
		// item in the offer makes the button read PAINT, and even closing the reward leads to the
		// paint screen.
		Sql(dir, "UPDATE LtoInfo SET is_offering=@p0, items=@p1 WHERE ID=@p2", 1, "PaintInfo_01:1,item04:1,item05:1,item06:1,item01:7,item02:1", "LtoInfo_02");
		// Once the first offer is bought, this weapon offer takes its place at LtoInfo000. Its
		// single item shows no second slot, its button reads VIEW, and collecting it leads to
		// weapon upgrade.
		Sql(dir, "UPDATE LtoInfo SET is_offering=@p0, items=@p1 WHERE ID=@p2", 1, "WeaponInfo_03:1", "LtoInfo_03");
		// Raised to 500 so that both purchases in the script go through.
		Sql(dir, "UPDATE ItemInfo SET count=@p0 WHERE ID=@p1", 500, "item02");
		string[] s = Shows(CloseDaily + "click main_recommendbutton\nwait 1\nclick LtoInfo000/shop_goldbtn03\nwait 1\nshow\nclick reward_01_close\nwait 1\nshow\n"
			+ "back\nwait 1\nclick LtoInfo000/shop_goldbtn03\nwait 1\nshow\nclick reward_01_okbtn\nwait 1\nshow\n", dir);
		Assert.StartsWith("RewardState", s[1]);
		Assert.Contains("reward_01_title = Power-up Sale", s[1]);
		Assert.Contains("reward_reward05count = x7", s[1]);
		Assert.Contains("reward_01_oklabel = PAINT", s[1]);
		Assert.StartsWith("PaintSelectState", s[2]);
		Assert.StartsWith("RewardState", s[3]);
		Assert.Contains("reward_01_oklabel = VIEW", s[3]);
		Assert.DoesNotContain("reward_reward02count", s[3]);
		Assert.StartsWith("WeaponUpgradeState", s[4]);
	}

	[Fact]
	public void PlayerInfo_StatsPages_ClaimOnceWithHalfSecondGuard_VipBrowsing()
	{
		// VIP points of 50 out of 100 give the 0.50 fill and the 50/100 label checked below.
		string dir = Prefs("i\tst_mission_complete\t1", "i\tst_weapon_upgrade\t1", "i\tst_vippoint\t50",
			"i\tdaily_mission_complete\t1", "s\tDAILY_CHALLENGE_DAY\t" + DateTime.Now.ToString("yyyy-MM-dd"));
		// The claim on achievement 002 comes right after collecting 000, with no wait, so it is
		// ignored. s[4] then shows only 000 done and cash at 600. After a wait, the claim on 002
		// and then the daily challenge claim both go through, and s[5] shows gold at 55.
		string[] s = Shows("click main_levelbutton\nwait 1\nshow\nclick playerinfo_panelweapon02/playerinfo_btn10\nwait 1\nshow\nback\nwait 1\nclick playerinfo_btn07\nwait 1\nshow\n"
			+ "click AchievementInfo000/achieve_goldbtn03\nclick reward_01_okbtn\nclick AchievementInfo002/achieve_goldbtn03\nwait 1\nshow\n"
			+ "click AchievementInfo002/achieve_goldbtn03\nwait 1\nclick reward_01_okbtn\nwait 1\nclick playerinfo_btn08\nwait 1\n"
			+ "click DailyChallengeInfo000/achieve_goldbtn03\nwait 1\nshow\nclick reward_01_okbtn\nwait 1\nclick playerinfo_btn09\nwait 1\n"
			+ "click arrow_left\nshow\nclick arrow_right\nclick arrow_right\nclick arrow_right\nshow\nclick arrow_left\nshow\n"
			+ "click VIP_goldbtn03\nwait 1\nshow\n", dir);
		Assert.StartsWith("PlayerInfoState", s[1]);
		Assert.Contains("Missions completed: 1", s[1]);
		Assert.Contains("playerinfo_levellabel = LV.1", s[1]);
		Assert.Contains("playerinfo_progressvip fill=0.50", s[1]);
		Assert.Contains("playerinfo_panelweapon03/playerinfo_packgetitle02 = Pistol G17", s[1]);
		Assert.StartsWith("WeaponUpgradeState", s[2]);
		Assert.Contains("AchievementInfo000/achieve_title = First Blood", s[3]);
		Assert.Contains("AchievementInfo000/achieve_goldbtn03/achieve_claim", s[3]);
		Assert.DoesNotContain("AchievementInfo001/achieve_goldbtn03", s[3]);
		Assert.DoesNotContain("AchievementInfo000/achieve_goldbtn03", s[4]);
		Assert.Contains("AchievementInfo000/achieve_done", s[4]);
		Assert.Contains("main_cash_num = 600", s[4]);
		Assert.StartsWith("RewardState", s[5]);
		Assert.Contains("main_gold_num = 55", s[5]);
		// One arrow left shows VIP0. Three arrows right reach the last page, labelled Max, which
		// has no current panel. One arrow back shows VIP1.
		Assert.Contains("VIP_current/VIP_title = VIP0", s[6]);
		Assert.Contains("VIP_levellabel = 50/100", s[6]);
		Assert.Contains("VIP_next/VIP_title = Max", s[7]);
		Assert.DoesNotContain("VIP_current", s[7]);
		Assert.Contains("VIP_current/VIP_title = VIP1", s[8]);
		Assert.StartsWith("PaymentState", s[9]);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_packgetitle01 = =50", s[9]);
	}

	[Fact]
	public void PlayerInfo_FiguresCountTheMissionPlayed_TheGoldSpent_AndTheWeaponsOwned()
	{
		// The one power-up used, a pack of ten bought with 40 gold, then the target killed by a head shot, its first hit.
		string[] s = Shows("click main_playbutton\nwait 2\nclick mission_startbutton\nwait 4\n"
			+ "click play_01_skill01P/play_01_skilbtn01\nclick play_01_skill01P/play_01_skilbtn01\nwait 1\nclick buyitem_01_goldbtn02\nwait 1\n"
			+ "back\nwait 1\npress play_01_firebtn01\nrelease play_01_firebtn01\nwait 2\npress play_01_firebtn01\nwait 4\n"
			+ "click win_01_quit01\nwait 4\nback\nwait 1\nclick main_levelbutton\nwait 1\nshow\n", Host.NewDataDir());
		Assert.StartsWith("PlayerInfoState", s[1]);
		Assert.Contains("Quick kills: 1", s[1]);
		// The doubled backslash matches a literal backslash-n in the printed text.
		Assert.Contains("Time played: 5\\nMissions completed: 1", s[1]);
		// Gold spent is the 40 paid for the pack of ten power-ups.
		Assert.Contains("Weapons owned: 3\\nPower-ups used: 1\\nGold spent: 40\\nHighest rating: 100", s[1]);
	}

	[Fact]
	public void Shop_PacksGoToBillingWhichGrantsNothing()
	{
		// With no folder given, Host.Run uses its own default data folder.
		string output = Host.Run("click main_framegold01\nwait 1\nshow\nclick buckgoldshop_itempanel02/buckgoldshop_goldbtn03\nwait 1\n"
			+ "click buckgoldshop_btn06_bucks\nwait 1\nclick buckgoldshop_itempanel01/buckgoldshop_goldbtn03\nwait 1\nshow\n");
		string[] s = output.Split("state: ");
		Assert.StartsWith("PaymentState", s[1]);
		Assert.Contains("buckgoldshop_itempanel06/buckgoldshop_packgetitle03 = 7,000 [ffa200]x 1.00[-]", s[1]);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_nub03 = 0.99", s[1]);
		// Each pack press logs a purchase by index (7, then 0 after switching to the bucks tab).
		// Neither purchase is paid, so gold stays at 50 and cash at 500.
		Assert.Contains("Purchase 7 -> unpaid", output);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_packgetitle03 = 1,000 [ffa200]x 1.00[-]", s[2]);
		Assert.Contains("Purchase 0 -> unpaid", output);
		Assert.Contains("main_gold_num = 50", s[2]);
		Assert.Contains("main_cash_num = 500", s[2]);
	}

	[Fact]
	public void Shop_OfferStartedByDailyIsBoughtWithGold_TooDearOneSwitchesToGoldTab()
	{
		string dir = Host.NewDataDir();
		// Claiming the daily reward starts the power-up offer, which then sits ahead of this
		// weapon offer in the list.
		Sql(dir, "UPDATE LtoInfo SET is_offering=@p0 WHERE ID=@p1", 1, "LtoInfo_03");
		// Buying the power-up offer for 30 gold leaves 50 − 30 = 20. The weapon offer then moves
		// up to LtoInfo000. It costs more than 20, so clicking it opens the gold tab of the
		// payment screen and gold stays at 20.
		string[] s = Shows(CloseDaily + "click main_dailybutton\nwait 1\nclick DailyRewardInfo000/dailybonus_01_claimbtn91\nwait 1\nclick reward_01_okbtn\nwait 1\n"
			+ "click dailybonus_01_close\nwait 1\nclick main_recommendbutton\nwait 1\nshow\nclick LtoInfo000/shop_goldbtn03\nwait 1\nshow\n"
			+ "click reward_01_okbtn\nwait 1\nclick LtoInfo000/shop_goldbtn03\nwait 1\nshow\n", dir);
		Assert.StartsWith("PaymentState", s[1]);
		Assert.Contains("LtoInfo000/shop_title = Power-up Sale", s[1]);
		Assert.Contains("LtoInfo000/shop_nub03 = 30", s[1]);
		Assert.Contains("LtoInfo001/shop_title = Sniper Rifle SVD", s[1]);
		Assert.DoesNotContain("buckgoldshop_itempanel01", s[1]);
		Assert.StartsWith("RewardState", s[2]);
		Assert.Contains("reward_reward03count = x3", s[2]);
		Assert.Contains("main_gold_num = 20", s[2]);
		Assert.Contains("LtoInfo000/shop_title = Sniper Rifle SVD", s[2]);
		Assert.DoesNotContain("LtoInfo001/shop_title", s[2]);
		Assert.StartsWith("PaymentState", s[3]);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_packgetitle01 = =50", s[3]);
		Assert.DoesNotContain("LtoInfo000", s[3]);
		Assert.Contains("main_gold_num = 20", s[3]);
	}

	[Fact]
	public void PowerUps_PackBoughtWithGold_TooDearOneOpensGoldShop()
	{
		string dir = Host.NewDataDir();
		// With none of item05 left, its skill button opens the buy dialog instead of being used.
		Sql(dir, "UPDATE ItemInfo SET count=@p0 WHERE ID=@p1", 0, "item05");
		// The pack of ten costs 40, so 50 − 40 leaves 10 gold. That is short of the 150 on
		// goldbtn03, so clicking it opens the payment screen.
		string[] s = Shows(CloseDaily + "click main_playbutton\nwait 1\nclick mission_startbutton\nwait 3\nclick play_01_skill01P/play_01_skilbtn01\nwait 1\nshow\n"
			+ "click buyitem_01_goldbtn02\nwait 1\nshow\nclick buyitem_01_goldbtn03\nwait 1\nshow\n", dir);
		Assert.StartsWith("PowerUpsBuyState", s[1]);
		Assert.Contains("buyitem_01_itemtxt1 = Unlimited Ammo", s[1]);
		Assert.Contains("buyitem_01_nub03 = 150", s[1]);
		Assert.Contains("play_01_skill01P/play_01_nub101 = 10", s[2]);
		Assert.StartsWith("PaymentState", s[3]);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_packgetitle01 = =50", s[3]);
		Assert.Contains("main_gold_num = 10", s[3]);
	}

	[Fact]
	public void Energy_RefillWithGold_OrGoldShopWhenShort()
	{
		string dir = Host.NewDataDir();
		// Five of ten energy means a refill priced at 10 gold; the timer reads between four and
		// five minutes.
		Sql(dir, "UPDATE ItemInfo SET count=@p0 WHERE ID=@p1", 5, "item03");
		string[] s = Shows(CloseDaily + "click main_energy01\nwait 1\nshow\nclick energy_01_goldbtn02\nwait 1\nshow\n", dir);
		Assert.StartsWith("EnergyState", s[1]);
		Assert.Contains("energy_01_itemtxt2 = 5/10", s[1]);
		Assert.Contains("energy_01_nub02 = 10", s[1]);
		Assert.Matches("energy_01_itemtxt1 = 00:0[45]:[0-5][0-9]", s[1]);
		Assert.StartsWith("MainState", s[2]);
		Assert.Contains("main_energy = 10/10", s[2]);
		// 50 − 10 = 40 gold after the refill.
		Assert.Contains("main_gold_num = 40", s[2]);

		// With item02 also cut to 5, the refill at 10 can't be paid: the payment screen opens and
		// energy stays at 5/10.
		Sql(dir, "UPDATE ItemInfo SET count=@p0 WHERE ID=@p1 OR ID=@p2", 5, "item03", "item02");
		s = Shows(CloseDaily + "click main_energy01\nwait 1\nclick energy_01_goldbtn02\nwait 2\nshow\n", dir);
		Assert.StartsWith("PaymentState", s[1]);
		Assert.Contains("buckgoldshop_itempanel01/buckgoldshop_packgetitle01 = =50", s[1]);
		Assert.Contains("main_energy = 5/10", s[1]);
	}

	[Fact]
	public void Recharge_OpensForRunOutPaint_RechargeGoesToPaint_LaterTurnsItOff()
	{
		// The shipped paint offers its recharge. Every slot shows the M24, and today's daily reward is taken, so no daily
		// popup comes first.
		string dir = Host.NewDataDir();
		// Putting the M24 in the assault and pistol slots makes every slot show it. DAILY_LAST 0
		// with today's date marks today's reward as taken.
		File.AppendAllLines(Path.Combine(dir, "PlayerPrefs.txt"), new[] { "s\tPLAYER_EQUIPED_ASSUALT\tWeaponInfo_01", "s\tPLAYER_EQUIPED_PISTOL\tWeaponInfo_01",
			"i\tDAILY_LAST\t0", "s\tDAILY_DATE\t" + DateTime.Now.ToString("yyyy-MM-dd") });
		string[] s = Shows("wait 1\nshow\nclick recharge_01_rechargebtn\nwait 1\nshow\n", dir);
		Assert.StartsWith("RechargeState", s[1]);
		Assert.StartsWith("PaintSelectState", s[2]);
		// The second run still opens recharge; after later is chosen, a third run no longer opens
		// it.
		s = Shows("wait 1\nshow\nclick recharge_01_laterbtn\nwait 1\nshow\n", dir);
		Assert.StartsWith("RechargeState", s[1]);
		Assert.StartsWith("MainState", s[2]);
		Assert.DoesNotContain("RechargeState", Host.Run("wait 1\nshow\n", dir));
	}
}
