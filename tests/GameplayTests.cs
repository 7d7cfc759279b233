using Xunit;

/// <summary>
/// Missions through the host: start, the HUD, the controls, the two guns, pause, win, lose and rate. The view
/// starts level at eye height looking along +z, so a target straight ahead is hit in the head; a drag of
/// dx px turns it dx * 20 / 320 degrees, divided by (1 + 0.7 * 40 / 10) * 3 = 11.4 while the M24 is zoomed in.
/// </summary>
public class GameplayTests
{
	const string Start = "click main_playbutton\nwait 2\nclick mission_startbutton\nwait 4\n";
	// The sniper's first press raises the zoom, the next one, once aimed, fires.
	const string ZoomAndFire = "press play_01_firebtn01\nrelease play_01_firebtn01\nwait 2\npress play_01_firebtn01\n";
	const string Cart = "play_01panel/play_01_cart = ";
	// From Mission 1's win screen to Mission 2 started.
	const string Next = "wait 4\nclick win_01_next01\nwait 4\nclick mission_startbutton\nwait 4\n";
	// The pistol fires as it is pressed, and takes the next press once its fire rate has passed.
	const string PistolShot = "press play_01_firebtn01\nwait 0.1\nrelease play_01_firebtn01\nwait 0.5\n";

	// What each "show" printed: [1] is the first.
	static string[] Shows(string script, string dir = null)
	{
		string output = Host.Run(script, dir);
		Assert.DoesNotContain("Exception", output);
		return output.Split("state: ");
	}

	[Fact]
	public void Mission_StartsWithItsHud_IsWonByAHeadShot_AndNextOpensTheNextMission()
	{
		string[] s = Shows("click main_playbutton\nwait 2\nshow\nclick mission_startbutton\nwait 4\nshow\n" + ZoomAndFire
			+ "wait 4\nshow\nclick win_01_next01\nwait 4\nshow\nback\nwait 2\nshow\n");

		Assert.StartsWith("MissionState", s[1]);
		Assert.Contains("mission_name = Mission 1", s[1]);
		Assert.StartsWith("PlayingState", s[2]);
		Assert.Contains("play_01_target01 = Kill the target.([ff0000]0/1[-])", s[2]);
		Assert.Contains("play_01_skill01P/play_01_skilname01 = Unlimited Ammo", s[2]);
		Assert.Contains("play_01_skill03P/play_01_nub101 = 1", s[2]);
		Assert.Contains(Cart + "5/5", s[2]);
		// Reward 100, a fifth of it for the one head shot, no VIP bonus; experience 50.
		Assert.StartsWith("WinState", s[3]);
		Assert.Contains("win_01_panelnub01/win_01_nub201 = 50", s[3]);
		Assert.Contains("win_01_panelnub03/win_01_nub201 = 20", s[3]);
		Assert.Contains("win_01_panelnub05/win_01_nub201 = 120", s[3]);
		Assert.Contains("win_01_panelnub01/progress fill=0.50", s[3]);
		Assert.StartsWith("MissionState", s[4]);
		Assert.Contains("mission_name = Mission 2", s[4]);
		Assert.Contains("main_cash_num = 620", s[5]);
		Assert.Contains("main_energy/main_energy = 9/10", s[5]);
	}

	[Fact]
	public void MainMenu_IsMadeAgainAfterEachMission_AndShowsTheLevelTheWinsGave()
	{
		// 50 experience after Mission 1, 110 after Mission 2: level 2 (100) and a tenth of the way to level 3 (300).
		string[] s = Shows(Start + ZoomAndFire + "wait 4\nclick win_01_quit01\nwait 4\nshow\nback\nwait 1\n" + Start
			+ "drag playing_rotateview 76 0\n" + PistolShot + "drag playing_rotateview -152 0\n" + PistolShot
			+ "wait 4\nclick reward_01_close\nclick win_01_quit01\nwait 4\nshow\n");

		Assert.Contains("main_levellabel = LV.1", s[1]);
		Assert.Contains("main_topbar/main_level/main_progress fill=0.50", s[1]);
		Assert.Contains("main_levellabel = LV.2", s[2]);
		Assert.Contains("main_topbar/main_level/main_progress fill=0.05", s[2]);
	}

	[Fact]
	public void Mission_IsLostWhenItsTimeRunsOut_AndRetryReopensIt()
	{
		string[] s = Shows(Start + "wait 115\nshow\nwait 4\nshow\nwait 2\nclick lose_01_restart01\nwait 4\nshow\n");

		Assert.StartsWith("PlayingState", s[1]);
		Assert.StartsWith("LoseState", s[2]);
		Assert.Contains("lose_01_wininfo = The target escaped.", s[2]);
		Assert.StartsWith("MissionState", s[3]);
		Assert.Contains("mission_name = Mission 1", s[3]);
	}

	[Fact]
	public void Pause_StopsTheMissionAndShowsIt_ResumeRestartAndQuitLeaveIt()
	{
		string[] s = Shows(Start + "click play_01_pause01\nwait 130\nshow\nclick pause_startbutton\nwait 1\nshow\n"
			+ "click play_01_pause01p\nwait 1\nclick pause_btn02c\nwait 4\nshow\n"
			+ "click mission_startbutton\nwait 4\nclick play_01_pause01\nwait 1\nclick pause_btn03c\nwait 4\nshow\n");

		// Paused longer than the mission's 120 seconds, it is not lost.
		Assert.StartsWith("PauseState", s[1]);
		Assert.Contains("pause_mission_title = Mission 1", s[1]);
		Assert.Contains("pause_missoninfo = Kill the target.", s[1]);
		Assert.StartsWith("PlayingState", s[2]);
		Assert.StartsWith("MissionState", s[3]);
		Assert.Contains("mission_name = Mission 1", s[3]);
		Assert.Contains("main_panelgold01/main_gold_num", s[4]);
	}

	[Fact]
	public void Sniper_ReloadsOnlyWhenNotFull_WaitsItsFireRate_AndReloadTakesItsTime()
	{
		// Turned 30 degrees away from the target, so the shots miss.
		string[] s = Shows(Start + "click play_01_change01\nshow\ndrag playing_rotateview 480 0\n" + ZoomAndFire
			+ "release play_01_firebtn01\nwait 0.5\npress play_01_firebtn01\nrelease play_01_firebtn01\nwait 3\nshow\n"
			+ "click play_01_change01\nwait 2.3\nshow\nwait 0.2\nshow\n");

		Assert.Contains(Cart + "5/5", s[1]);
		Assert.DoesNotContain("play_01_reload", s[1]);
		// The press during the 1.5 s after a shot fires nothing.
		Assert.Contains(Cart + "4/5", s[2]);
		// 1.5 + 800 / 30² = 2.39 seconds.
		Assert.Contains(Cart + "4/5", s[3]);
		Assert.Contains("play_01_reload fill=0.96", s[3]);
		Assert.Contains(Cart + "5/5", s[4]);
	}

	[Fact]
	public void Skills_EachSpendsOneItem_AndAnExplodingBulletKillCounts()
	{
		// Zoomed in with eagle eye (divided by 19.8), a drag of -250 px lowers the aim 0.79 degrees to the body
		// (0.7 m under the head at 50 m): the shot does 40 of the target's 50, and the explosion kills it. Back on the main menu the first guide pops up;
		// back closes it before the player info opens.
		string[] s = Shows(Start + "click play_01_skill01P/play_01_skilbtn01\nclick play_01_skill02P/play_01_skilbtn01\n"
			+ "click play_01_skill03P/play_01_skilbtn01\nshow\npress play_01_firebtn01\nrelease play_01_firebtn01\nwait 2\n"
			+ "drag playing_rotateview 0 -250\npress play_01_firebtn01\nwait 4\nclick win_01_quit01\nwait 4\n"
			+ "back\nwait 1\nclick main_levelbutton\nwait 1\nshow\n");

		Assert.Contains("play_01_skill01P/play_01_nub101 = 0", s[1]);
		Assert.Contains("play_01_skill02P/play_01_nub101 = 0", s[1]);
		Assert.Contains("play_01_skill03P/play_01_nub101 = 0", s[1]);
		Assert.Contains(Cart + "∞", s[1]);
		Assert.StartsWith("PlayerInfoState", s[2]);
		Assert.Contains("Explode kills: 1", s[2]);
		// Hit before the explosion killed it, it was no quick kill.
		Assert.Contains("Quick kills: 0", s[2]);
	}

	[Fact]
	public void Pistol_PlaysMissionTwo_FiresWhileHeld_ReloadsWhenEmpty_AndHitsWhenAimed()
	{
		// Mission 2, after Mission 1, is played with the pistol (cart 12, fire rate 0.3, reload 1.5 + 800 / 50² = 1.82 s).
		string[] s = Shows(Start + ZoomAndFire + Next + "show\ndrag playing_rotateview 480 0\n"
			+ "press play_01_firebtn01\nwait 1\nrelease play_01_firebtn01\nwait 1\nshow\n"
			+ "press play_01_firebtn01\nwait 3\nshow\nrelease play_01_firebtn01\nwait 2\nshow\n"
			+ "drag playing_rotateview -404 0\n" + PistolShot + "drag playing_rotateview -152 0\n" + PistolShot + "wait 1\nshow\n");

		Assert.StartsWith("PlayingState", s[1]);
		Assert.Contains("play_01_target01 = Kill both targets.([ff0000]0/2[-])", s[1]);
		Assert.Contains(Cart + "8/12", s[2]);
		Assert.Contains(Cart + "0/12", s[3]);
		Assert.Contains("play_01_reload fill=", s[3]);
		Assert.Contains(Cart + "12/12", s[4]);
		Assert.StartsWith("WinState", s[5]);
	}

	[Fact]
	public void ThirdMission_RecommendsEagleEyeWhoseButtonOpensPowerUps_AndItsWinOpensRateState()
	{
		// Mission 2: targets at x = ±5, z = 60 (4.76 degrees). Mission 3: at x = -8, 0, 8, z = 70 (6.52 degrees).
		string[] s = Shows(Start + ZoomAndFire + Next
			+ "drag playing_rotateview 76 0\n" + PistolShot + "show\ndrag playing_rotateview -152 0\n" + PistolShot
			+ "wait 4\nclick reward_01_close\nclick win_01_next01\nwait 4\nclick mission_recommendbutton\nwait 1\nshow\n"
			+ "click recommend_01_powerupbtn\nwait 2\nshow\nback\nwait 2\nclick mission_startbutton\nwait 4\n"
			+ "drag playing_rotateview 104 0\n" + ZoomAndFire + "wait 3\ndrag playing_rotateview -2375 0\npress play_01_firebtn01\n"
			+ "wait 3\ndrag playing_rotateview 1189 0\npress play_01_firebtn01\nwait 3\npress play_01_firebtn01\n"
			+ "wait 4\nshow\nclick rate_later01\nwait 1\nshow\n");

		Assert.StartsWith("PlayingState", s[1]);
		Assert.Contains("play_01_target01 = Kill both targets.([ff0000]1/2[-])", s[1]);
		Assert.Contains("play_01panel/headshot/label", s[1]);
		// The item entry comes first, so it is shown and sets what the power-up button opens.
		Assert.StartsWith("RecommendState", s[2]);
		Assert.Contains("recommend_recommend01count = 1/1", s[2]);
		Assert.StartsWith("PowerUpsBuyState", s[3]);
		Assert.Contains("buyitem_01_itemtxt1 = Eagle Eye", s[3]);
		Assert.StartsWith("RateState", s[4]);
		Assert.Contains("rate_content01 = ", s[4]);
		Assert.StartsWith("WinState", s[5]);
	}
}
