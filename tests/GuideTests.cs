using System.Text.RegularExpressions;
using jalriNor.Datas.Sqlites.YxSqlite;
using Xunit;

/// <summary>Guides on the main menu, the weapon offer, the main menu's offer countdown and the recommendation dialog, through the host.</summary>
public class GuideTests
{
	// Guides act only on a menu shown at least five seconds after the start: leave the menu and come back.
	const string Return = "click main_weaponbutton\nwait 1\nback\nwait 3\n";

	// Once the main tutorial is done (after the first run) the daily dialog opens by itself: close it.
	const string CloseDaily = "wait 2\nclick dailybonus_01_close\nwait 1\n";

	// A data folder (no recharge offer) after a first run, with SQL (parameters @p0..) run on its database.
	static string Data(string sql, params object[] values)
	{
		string dir = Host.NoRechargeDataDir();
		Host.Run("", dir);
		new YxSqliteOrmHelper(Path.Combine(dir, "sniper.db")).sqliteHelper.ExecuteNonQuery(sql, values);
		return dir;
	}

	// What each "show" printed: [1] is the first.
	static string[] Shows(string script, string dir)
	{
		string output = Host.Run(script, dir);
		Assert.DoesNotContain("Exception", output);
		return output.Split("state: ");
	}

	[Fact]
	public void Guides_ActInOrderOnTheMainMenu_AtMostOnceInFiveSeconds_RedPointDoneOnClick()
	{
		string dir = Host.NoRechargeDataDir();
		string[] s = Shows("wait 4\n" + Return + "show\nback\nwait 2\nshow\nwait 3\n" + Return + "show\nback\nwait 5\n" + Return
			+ "show\nwait 1\nclick recommend_01_close\nwait 5\n" + Return + "click main_framebtn/redpoint(Clone)\nclick main_framebtn\nwait 2\nshow\n", dir);
		Assert.StartsWith("GuideState", s[1]);
		Assert.StartsWith("MainState", s[2]);
		Assert.StartsWith("GuideState", s[3]);
		// The newbie pack turned on the Luxury_01 offer, which has no time.
		Assert.Contains("main_recommend/main_recommendlabel = \n", s[3]);
		Assert.StartsWith("RecommendWeaponState", s[4]);
		Assert.StartsWith("WeaponSelectState", s[5]);
		Assert.DoesNotContain("error", string.Concat(s));

		// Every guide is done: the next run puts no red point.
		s = Shows(CloseDaily + "wait 2\n" + Return + "show\nclick main_framebtn/redpoint(Clone)\n", dir);
		Assert.StartsWith("MainState", s[1]);
		Assert.Contains("error: no active object main_framebtn/redpoint(Clone)", s[1]);
	}

	[Fact]
	public void WeaponOffer_ShowsDiscountTextAndCountdown_OkOpensWeaponScreen_AndBackTheMenuAnswers()
	{
		// Open over five seconds, OK passes the menu, whose next guide check locks input for a second and lets go.
		string dir = Data("UPDATE GuideInfo SET isDone=@p0 WHERE ID IN (@p1, @p2)", 1, "GuideInfo_01", "GuideInfo_02");
		string[] s = Shows(CloseDaily + "wait 2\n" + Return + "show\nwait 6\nclick recommend_01_okbtn\nwait 2\nshow\n"
			+ "back\nwait 2\nclick main_playbutton\nwait 1\nshow\n", dir);
		Assert.StartsWith("RecommendWeaponState", s[1]);
		Assert.Matches(@"recommend_time = TIME LEFT:47:59:5\d\n", s[1]);
		Assert.Contains("shop_sale01 = 40%\n", s[1]);
		Assert.Contains("recommend_01_title = SPECIAL OFFER\n", s[1]);
		Assert.Contains("recommend_01_contents = Get the Sniper Rifle SVD now with 40% off!\n", s[1]);
		Assert.StartsWith("WeaponSelectState", s[2]);
		Assert.StartsWith("MissionState", s[3]);

		// Closed within 0.3 s of its weapon's load, it leaves nothing that throws later.
		dir = Data("UPDATE GuideInfo SET isDone=@p0 WHERE ID IN (@p1, @p2)", 1, "GuideInfo_01", "GuideInfo_02");
		s = Shows(CloseDaily + "wait 2\nclick main_weaponbutton\nwait 1\nback\nwait 1.75\nshow\nclick recommend_01_close\nwait 1\nshow\n", dir);
		Assert.StartsWith("RecommendWeaponState", s[1]);
		Assert.StartsWith("MainState", s[2]);
	}

	[Fact]
	public void MainMenuOffer_CountsDown_AndEndsWhenItsTimeRunsOut()
	{
		string dir = Data("UPDATE LtoInfo SET is_offering=@p0 WHERE key=@p1", 1, "Sale_01");
		string prefs = Path.Combine(dir, "PlayerPrefs.txt");
		File.AppendAllText(prefs, "s\tBG_TIMERS\tTIMER_LTO_Sale_01\\t" + DateTime.Now.AddHours(1).Ticks + "\\tSale_01\\n\n");
		Assert.Matches(@"main_recommendlabel = 00:59:[0-5]\d\n", Shows(CloseDaily + "show\n", dir)[1]);

		File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), @"TIMER_LTO_Sale_01\\t\d+", "TIMER_LTO_Sale_01\\t1"));
		Assert.DoesNotContain("main_recommendlabel", Shows(CloseDaily + "show\n", dir)[1]);
		Assert.DoesNotContain("TIMER_LTO_Sale_01", File.ReadAllText(prefs));
	}

	[Fact]
	public void Recommendation_ShowsTargets_ButtonsOpenUpgradeWeaponAndPowerUps()
	{
		string dir = Data("UPDATE MissionInfo SET recommend=@p0 WHERE ID=@p1", "item05:1,KEY_DAMAGE:60,KEY_ZOOM:40", "MissionInfo_01");
		string open = "click mission_recommendbutton\nwait 1\n";
		string[] s = Shows(CloseDaily + "click main_playbutton\nwait 1\n" + open + "show\nclick recommend_01_upgradebtn\nwait 2\nshow\nback\nwait 1\n"
			+ open + "click recommend_01_weaponbtn\nwait 2\nshow\nback\nwait 1\n" + open + "click recommend_01_powerupbtn\nwait 2\nshow\n", dir);
		Assert.StartsWith("RecommendState", s[1]);
		Assert.Contains("recommend_recommend01count = 1/1\n", s[1]);
		Assert.Contains("recommend_recommend02count = 40/60\n", s[1]);
		Assert.Contains("recommend_recommend03count = 40/40\n", s[1]);
		Assert.StartsWith("WeaponUpgradeState", s[2]);
		Assert.StartsWith("WeaponSelectState", s[3]);
		Assert.StartsWith("PowerUpsBuyState", s[4]);
		Assert.Contains("buyitem_01_itemtxt1 = Unlimited Ammo\n", s[4]);

		// With every sniper rifle owned there is no weapon to recommend: no weapon button.
		new YxSqliteOrmHelper(Path.Combine(dir, "sniper.db")).sqliteHelper.ExecuteNonQuery("UPDATE ItemInfo SET count=@p0 WHERE ID=@p1", 1, "WeaponInfo_03");
		s = Shows(CloseDaily + "click main_playbutton\nwait 1\n" + open + "click recommend_01_weaponbtn\nshow\n", dir);
		Assert.StartsWith("RecommendState", s[1]);
		Assert.Contains("error: no active object recommend_01_weaponbtn", s[0]);
	}
}
