/*
 * Drives the mission-failed panel: Reset prepares it each time it opens, OnClick turns the chosen
 * button into an asynchronous load of the main scene, and OnShowAds picks the ads shown with it.
 * Reset locks NGUI input at once, freezes game time after half a second and unlocks input after
 * one second, so the panel cannot be clicked while it enters. Each exit button sets Time.timeScale
 * back to 1 before loading, because the panel left it at 0. The ad counter it reads and increments
 * is the static WinState.sShowCount, shared with the win panel.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Excel;
using jalriNor.Cs;
using System;
using SharedAssets;
using GameAnalyticsSDK;

public class LoseState : AbsSniperPanelState {
	public override void Init () {
        // Registers the panel under the key "lose_01panel"; Reset and OnClick look it up with that
        // same string, so the two must match.
        AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder("lose_01panel", new Vector2(0.5f, 0.54f), Vector2.one));
	}

    public override void Reset(params object[] messages)
    {
        base.Reset(messages);

        // Stops the effect named "breath" so it does not keep playing behind the result panel.
        SingletonScript<SoundManager>.Instance.StopEffect("breath");

		// lock button
		SingletonScript<NGUIManager>.Instance.IsLocked = true;

        // The two delays run in order: game time freezes at 0.5 s and input unlocks at 1 s, so the
        // game keeps moving briefly after the loss before anything can be pressed.
        SingletonScript<Handler>.Instance.HandleDelay(() => 
        {
            Legion.DoodleLegion.Instance.SetTimeScale(0);
        }, 0.5f);

        SingletonScript<Handler>.Instance.HandleDelay(() =>
        {
            NGUIManager.Instance.IsLocked = false;
        }, 1);

        // The failure text and the tutorial stop both need mission info; without it the label
        // keeps whatever text it had before.
        if (GameManager.Instance.playingSceneParam != null && GameManager.Instance.playingSceneParam.missionInfo != null)
        {
            GetCompHolder("lose_01panel").GetComponent<UILabel>("lose_01_wininfo").text = GameManager.Instance.playingSceneParam.missionInfo.description_fail;

            // Failing any of the first three missions stops the running tutorial; other missions
            // leave the tutorial manager alone.
            if (GameManager.Instance.playingSceneParam.missionInfo.ID.Equals("MissionInfo_01"))
            {
                SniperTutorialManager.Instance.StopTutorial();
            }
            else if (GameManager.Instance.playingSceneParam.missionInfo.ID.Equals("MissionInfo_02"))
            {
                SniperTutorialManager.Instance.StopTutorial();
            }
            else if (GameManager.Instance.playingSceneParam.missionInfo.ID.Equals("MissionInfo_03"))
            {
                SniperTutorialManager.Instance.StopTutorial();
            }
        }
    }

	public override void OnClick (GameObject go)
	{
        base.OnClick (go);

        MainSceneParam param = new MainSceneParam ();
        // The main menu is the default target and is used for back and any unnamed button.
        param.nextState = (int)SceneStates.Menu;

        // Restart and the second gold button read missionInfo from this param, so those buttons
        // need a mission in play.
        PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);
		switch (go.name)
		{
		case "lose_01_back01":
		default:
			// Time is restored here because Reset froze it at 0.
			Time.timeScale = 1;

			Legion.DoodleLegion.Instance.UINext<LoadingState>();
			Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, param);
			NGUIManager.Instance.IsLocked = true;
			break;
		case "lose_01_restart01":
			Time.timeScale = 1;
			Legion.DoodleLegion.Instance.UINext<LoadingState>();

            // An event mission goes back to main-scene state 6 with no mission attached; any other
            // mission opens SubMenu carrying the failed mission, which is then logged as a retry.
            if (playingSceneParam.missionInfo.mission_group == Mission.EventMission)
            {
                param.nextState = 6;
            }
            else
            {
                param.nextState = (int)SceneStates.SubMenu;
                param.missionInfo = playingSceneParam.missionInfo;
            }

			Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, param);
			NGUIManager.Instance.IsLocked = true;

            FlurryLogger.Instance.Mission_Retry_Start(playingSceneParam.missionInfo.ID);
			break;
		case "lose_01_goldbtn01":
			Time.timeScale = 1;
			Legion.DoodleLegion.Instance.UINext<LoadingState>();

			param.nextState = 3;

			Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, param);
			NGUIManager.Instance.IsLocked = true;
			break;
		case "lose_01_goldbtn02":
			Time.timeScale = 1;
			Legion.DoodleLegion.Instance.UINext<LoadingState>();

			param.nextState = 4;
			// This button also passes the failed mission's weapon type on to the main scene.
			param.gunType = playingSceneParam.missionInfo.weapon_type;

			Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, param);
			NGUIManager.Instance.IsLocked = true;
			break;
		}

        // Logged after the switch, so every click, recognised or not, is reported under the
        // button's name.
        FlurryLogger.Instance.btm_Result_Fail(go.name);
	}

    /// <summary>
    /// The getter returns null whatever was set, so the panel has no previous state to return to;
    /// the setter still stores the value in the base.
    /// </summary>
    public override jalriNor.UI.IUIState LastState{
        get{
            return null;
        }
        set{
            base.LastState = value;
        }
    }

    public override bool IsBlackIn()
    {
        return false;
    }

    public override void OnShowAds() {
        if (GameContext.SHOW_ADS) {
            // With the counter at 0, 2, 4 and so on the full ad shows, so it appears on every
            // other call; the feature view shows on every call while ads are enabled.
            if (WinState.sShowCount % 2 == 0) {
                DoodlePlatform.ShowAds();
            }

            WinState.sShowCount++;
            DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
        }
    }

    public override void OnHideAds() {
        DoodlePlatform.HideFeatureview();
    }
}
