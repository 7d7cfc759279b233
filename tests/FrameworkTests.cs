/*
 * Drives the game through Host with text scripts of commands such as click, wait, show, back and
 * drag, then checks the printed output. States pulls the state names out of a run's output in
 * order, and Visit builds click-then-back scripts that check pairs of states. The tests check
 * state sequences, label values matched by pattern, SDK log lines and the absence of exceptions.
 * The last test skips the host: it generates the database itself and moves an event's start time
 * to check which festival is active.
 */
using jalriNor.Excel;
using jalriNor.Datas.Sqlites.YxSqlite;
using UnityEngine;
using Xunit;

/// <summary>The UI framework, the start, the main menu and its dialogs, through the host.</summary>
public class FrameworkTests
{
	// The "state: X" lines of a run, in order.
	static string[] States(string output)
	{
		// Trim removes a trailing carriage return, so "state: MainState\r" gives "MainState";
		// Substring(7) drops the "state: " prefix.
		return output.Split('\n').Where(l => l.StartsWith("state: ")).Select(l => l.Substring(7).Trim()).ToArray();
	}

	// Opens each screen with a click and leaves it with the back key, showing the state in between. A run stays
	// within its first five seconds, before the main menu's guide popups begin.
	static string[] Visit(params string[] buttons)
	{
		// Each button adds two states, the opened screen and then the screen back returns to. Two
		// buttons use 3.2 seconds of waits, which stays inside the five-second window.
		return States(Host.Run(string.Concat(buttons.Select(b => "click " + b + "\nwait 0.8\nshow\nback\nwait 0.8\nshow\n")), Host.NoRechargeDataDir()));
	}

	[Fact]
	public void Start_ShowsMainMenuWithTopBarAndWeapon()
	{
		// A single show command gives exactly one state line.
		string output = Host.Run("show");

		Assert.Equal(new[] { "MainState" }, States(output));
		Assert.Matches(@"main_gold_num = \d+\n", output);
		Assert.Matches(@"main_cash_num = \d+\n", output);
		Assert.Matches(@"main_energy/main_energy = \d+/\d+\n", output);
		Assert.Matches(@"main_levellabel = LV\.\d+\n", output);
		// \S followed by a newline means the VIP level prints as exactly one non-space character.
		Assert.Matches(@"main_vip_level = \S\n", output);
		Assert.Matches(@"main_weapon_name = \S", output);
		// The stub SDK shows no ads, so the full-screen ad request at start can only be seen
		// through its log line.
		Assert.Contains("[Adunion4Unity] ShowFullScreenAd 12", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void MainMenuAndTopBarButtons_OpenTheirScreens_AndBackReturns()
	{
		// There are four separate runs of two buttons each, so 16 states in all. Each opened
		// screen is followed by MainState.
		string[] states = Visit("main_playbutton", "main_weaponbutton").Concat(Visit("main_shopbutton", "main_framebtn"))
			.Concat(Visit("main_recommendbutton", "main_dailybutton")).Concat(Visit("main_levelbutton", "main_vip_icon")).ToArray();
		// The frame-gold click opens payment and back returns to the menu. The energy click
		// changes nothing. After more games, a show still gives MainState, and a back on the main
		// menu opens QuitState.
		string output = Host.Run("click main_framegold01\nwait 0.8\nshow\nback\nwait 0.8\nclick main_energy01\nwait 0.5\n"
			+ "click main_moregamesbutton\nwait 0.5\nshow\nback\nwait 0.5\nshow", Host.NoRechargeDataDir());

		Assert.Equal(new[] { "MissionState", "MainState", "WeaponTypeState", "MainState", "WeaponUpgradeState", "MainState",
			"WeaponSelectState", "MainState", "PaymentState", "MainState", "DailyState", "MainState", "PlayerInfoState", "MainState",
			"PlayerInfoState", "MainState" }, states);
		// Energy is full, so its button opens nothing.
		Assert.Equal(new[] { "PaymentState", "MainState", "QuitState" }, States(output));
		Assert.Contains("[DoodlePlatform] MoreGames", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void Settings_SwitchesPersistAndRedraw_CreditsOpensAndCloses()
	{
		string dir = Host.NewDataDir();
		string output = Host.Run("click main_backbutton\nwait 1\nclick setting_01_ltpanel01/setting_01_onoffbtn1\nshow\n"
			+ "click setting_01_btncredits\nwait 1\nshow\nclick credits_close\nwait 1\nshow\nclick setting_01_close\nwait 1\nshow", dir);

		Assert.Equal(new[] { "SettingState", "CreditsState", "SettingState", "MainState" }, States(output));
		// shows[1] is the dump right after the toggle and shows[2] is the credits dump. Text
		// before the first state line lands in shows[0].
		string[] shows = output.Split("state: ");
		Assert.DoesNotContain("SwitchMusic/on", shows[1]);
		Assert.Contains("SwitchSound/on", shows[1]);
		Assert.DoesNotContain("SwitchSound/on", shows[2]);

		// Started again, the main tutorial is done, so the daily popup comes a second after the menu.
		output = Host.Run("wait 2\nshow\nback\nwait 1\nclick main_backbutton\nwait 1\nshow", dir);
		// The same data directory is reused, so the toggled switches are still set in the second
		// run.
		Assert.Equal(new[] { "DailyState", "SettingState" }, States(output));
		Assert.DoesNotContain("SwitchMusic/on", output);
		Assert.Contains("SwitchSound/on", output);
	}

	[Fact]
	public void Quit_MoreGamesHiddenWithoutAd_NoAndCloseReturn_YesEnds()
	{
		// There are four show commands but only three states are expected. The show after
		// quit_yes01 prints no state, because the run has ended.
		string output = Host.Run("back\nwait 0.5\nshow\nclick quit_moregames01\nclick quit_no01\nwait 0.5\nshow\n"
			+ "back\nwait 0.5\nclick quit_close\nwait 0.5\nshow\nback\nwait 0.5\nclick quit_yes01\nshow", Host.NoRechargeDataDir());

		Assert.Equal(new[] { "QuitState", "MainState", "MainState" }, States(output));
		// Clicking an inactive object prints an error line and the script goes on. Here it means
		// the more-games button stays hidden while no ad is ready.
		Assert.Contains("error: no active object quit_moregames01", output);
		// The quit dialog lies over the main menu, whose labels stay on screen.
		Assert.Contains("main_gold_num", output.Split("state: ")[1]);
	}

	[Fact]
	public void WeaponPreview_ToggleDragAndLeavingTheMenu_RunWithoutFault()
	{
		// The preview is clicked and dragged before the menu is left. The test checks only that no
		// error or exception lines appear.
		string output = Host.Run("click weapontexture\nwait 0.6\ndrag weapontexture 30 10\nwait 0.3\n"
			+ "click main_weaponbutton\nwait 0.8\nshow\nback\nwait 0.8\nshow", Host.NoRechargeDataDir());

		Assert.Equal(new[] { "WeaponTypeState", "MainState" }, States(output));
		Assert.DoesNotContain("error:", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void Transitions_WaitForTheFade_AndDropInputMeanwhile()
	{
		// With no waits, the shop click and the back arrive during the fade to the weapon screen.
		// The test expects them to be dropped, so both shows report WeaponTypeState.
		string output = Host.Run("click main_weaponbutton\nclick main_shopbutton\nback\nshow\nwait 1\nshow");

		string[] shows = output.Split("state: ");
		// During the fade the main menu is still up and takes no input; after it, only the new screen is.
		Assert.Equal(new[] { "WeaponTypeState", "WeaponTypeState" }, States(output));
		Assert.Contains("main_gold_num", shows[1]);
		Assert.DoesNotContain("main_gold_num", shows[2]);
		Assert.DoesNotContain("btn_MainPage main_shopbutton", output);
	}

	[Fact]
	public void Loading_ResetsRing_AndLeadsToTheMission()
	{
		// The show taken 0.5 seconds after start catches the loading ring at fill 0.00. After 3
		// more seconds the last state reported is PlayingState.
		string output = Host.Run("click main_playbutton\nwait 1\nclick mission_startbutton\nwait 0.5\nshow\nwait 3\nshow");

		Assert.Contains("loading_loadingring_01 fill=0.00", output);
		Assert.Contains("[DoodlePlatform] HideAds", output);
		Assert.Equal("PlayingState", States(output).Last());
	}

	[Fact]
	public void Festival_IsTheOneWhoseEventWindowHoldsNow()
	{
		string dir = Host.NewDataDir();
		// The database is generated under the new directory and GameData is initialised from it
		// directly, with no host run.
		Application.persistentDataPath = dir;
		YxSqliteOrmHelper orm = new YxSqliteOrmHelper(Path.Combine(dir, "sniper.db"));
		new SniperGenerator().Generate(orm);
		GameData.Instance.Init(orm);
		// With the generated data left unchanged, no festival is active now.
		Assert.Null(FestivalManager.Instance.GetAvailableFestival());

		EventInfo soccer = GameData.Instance.SelectAll<EventInfo>().First(e => e.ID == "EventInfo_04");
		// A window of time hours that starts 1 - time hours from now ends one hour from now. For
		// example, time 24 puts the start 23 hours in the past.
		soccer.time_start = DateTime.Now.AddHours(1 - soccer.time).ToString(System.Globalization.CultureInfo.InvariantCulture);
		Assert.Equal("FestivalInfo_02", FestivalManager.Instance.GetAvailableFestival().ID);
		// A start one hour ahead means the window has not begun, so no festival is active.
		soccer.time_start = DateTime.Now.AddHours(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
		Assert.Null(FestivalManager.Instance.GetAvailableFestival());
	}
}
