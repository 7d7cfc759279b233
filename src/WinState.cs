/*
 * Runs the mission-complete panel: Reset works out the rewards, animates the counters and the
 * progress bar, and, when called with at least one message, writes the results to GameData and
 * GameContext. Timed delays spawn the spark effect at 2.4 s and reveal the buttons at 3.2 s, when
 * input unlocks and game time freezes; rate or level-up dialogs follow at 3.3 s. NumberRoll and
 * ProgressTo run on real time, so they keep animating while the time scale is 0. OnClick restores
 * time and loads the main scene toward the next mission, the main menu or state 5. The static
 * sShowCount is also used by the lose panel.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using GameAnalyticsSDK;
using jalriNor.Excel;
using jalriNor.Cs;
using Prime31;
using System;
using SharedAssets;
using System.Collections.Generic;

public class WinState : AbsSniperPanelState
{
    /// <summary>
    /// Multiplier for reward and experience: 1 on a first completion or for type-6 missions, 0.33
    /// on a replay.
    /// </summary>
    private float rewardRate = 1;

    /// <summary>
    /// Sum of the base, headshot and VIP rewards from the latest Reset; public, so other code can
    /// read it.
    /// </summary>
    public int totalReward = 0;

    /// <summary>
    /// Set to 3.7 after a level-up and to 3 otherwise.
    /// </summary>
    private float adTime = 3;

    public override void Init () {
        AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder("win_01panel", new Vector2(0.5f, 0.54f), Vector2.one));
	}

    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        
        SingletonScript<BlackUIMask>.Instance.HideBlackTopBottom();

        SingletonScript<SoundManager>.Instance.StopEffect("breath");

        // Any message marks a fresh result; with none, the counters are not animated and nothing
        // is saved, so Reset can show the panel again without granting the rewards a second time.
        bool bNew = messages.Length == 0 ? false : true;

        PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);

		// lock button
		jalriNor.Unity.SingletonScript<NGUIManager>.Instance.IsLocked = true;

        // Looked up while missionInfo is still the mission just played; that next mission is
        // unlocked at the end of the bNew block.
        MissionInfo nextMission = GameData.Instance.GetNextMissionInfo(playingSceneParam.missionInfo);

        // Example: reward_num 300 on a replay of a mission whose type is not 6 gives (int)(300 *
        // 0.33) = 99, and exp is scaled the same way.
        rewardRate = !GameManager.Instance.playingSceneParam.missionInfo.is_done || GameManager.Instance.playingSceneParam.missionInfo.type == 6 ? 1 : 0.33f;
        int reward =(int) (GameManager.Instance.playingSceneParam.missionInfo.reward_num * rewardRate);
        // Each headshot adds 20% of the base: 3 headshots on a base of 99 give (int)(3 * 99 * 0.2)
        // = 59; VIP adds mission_extra times the base, truncated.
        int headshot_reward = (int)(GameContext.Instance.og_headshot_count * reward * 0.2f);
        int vip_reward =(int) (GameData.Instance.GetCurrentVipInfo().mission_extra * reward);
        int exp = (int)(GameManager.Instance.playingSceneParam.missionInfo.exp * rewardRate);

        totalReward = reward + headshot_reward + vip_reward;

        NGUICompHolder winHolder = GetCompHolder("win_01panel");
        // The buttons, the ad view and the VIP join group stay hidden until the 3.2 s delay, so
        // nothing can be pressed during the reveal.
        winHolder.GetChild("win_01_panelquit").SetActiveRecursively(false);
        winHolder.GetChild("win_01_panelnext").SetActiveRecursively(false);
        winHolder.GetChild("unityads_view").SetActiveRecursively(false);
        winHolder.GetChild("win_01_panelwin01/win_01_join01").SetActiveRecursively(false);

        Handler.Instance.HandleDelay(() =>
        {
            // The spark effect is only spawned when SysInfoManager reports a high system level,
            // and it is placed relative to the UI camera.
            if (SysInfoManager.IsSysLevelHigh)
            {
                GameObject go = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject>("Effect/Fire_sparks_A");
                go.transform.position = NGUIManager.Instance.uiCamera.transform.position + new Vector3(-1f, 0, -3f);
            }
        }, 2.4f);

        Handler.Instance.HandleDelay(() =>
        {
            winHolder.GetChild("win_01_panelquit").SetActiveRecursively(true);
            winHolder.GetChild("win_01_panelnext").SetActiveRecursively(true);

            int mtype = GameManager.Instance.playingSceneParam.missionInfo.type;

            // Missions of type 4 or 5 never show the ad view.
            if (mtype != 5 && mtype != 4)
            { // min game and daily login
                winHolder.GetChild("unityads_view").SetActiveRecursively(true);
            }

            winHolder.GetChild("win_01_panelwin01/win_01_join01").SetActiveRecursively(true);
            NGUIManager.Instance.IsLocked = false;
            // Game time freezes only once the buttons are live; every OnClick branch sets it back
            // to 1 before leaving.
            Legion.DoodleLegion.Instance.SetTimeScale(0);
        }, 3.2f);

        winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_join01/main_vip_level").text = GameData.Instance.GetVipName();
        // Line breaks are removed so the description shows on a single line.
        winHolder.GetComponent<UILabel>("win_01_wininfo").text = GameManager.Instance.playingSceneParam.missionInfo.description.Replace("\n", string.Empty);

        if (bNew)
        {
            // All five counters roll from 0 over 2 s of real time, so they run while game time is
            // frozen.
            SingletonScript<Handler>.Instance.StartCoroutine(NumberRoll(winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub01/win_01_nub201"), 0, exp, 2));

			SingletonScript<Handler>.Instance.StartCoroutine(NumberRoll(winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub02/win_01_nub201"), 0, reward, 2));
            SingletonScript<Handler>.Instance.StartCoroutine(NumberRoll(winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub03/win_01_nub201"), 0, headshot_reward, 2));
            SingletonScript<Handler>.Instance.StartCoroutine(NumberRoll(winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub04/win_01_nub201"), 0, vip_reward, 2));
            SingletonScript<Handler>.Instance.StartCoroutine(NumberRoll(winHolder.GetComponent<UILabel>("win_01_panelwin01/win_01_panelnub05/win_01_nub201"), 0, totalReward, 2));

            // The coins are granted as item01 right away; the counters only display the amounts.
            GameData.Instance.UpdateItemInfo("item01", totalReward, true);

            // levelup
            Levelup currentLevelup = GameData.Instance.GetCurrentLevelup();
            Levelup nextLevelup = GameData.Instance.GetNextLevelup();
            // Level and progress are read before and after adding exp, so the change can be
            // detected.
            float fromProgress = GameData.Instance.GetLevelupProgress();

            GameData.Instance.UpdateItemInfo("itemexp", exp, true);
            Levelup newLevelup = GameData.Instance.GetCurrentLevelup();
            Levelup toLevelup = GameData.Instance.GetNextLevelup();
            float toProgress = GameData.Instance.GetLevelupProgress();

            bool rateShown = false;
            if (playingSceneParam.missionInfo.ID.Equals("MissionInfo_03"))
            {
                // RateCheck returns true, so every win of MissionInfo_03 opens the rate dialog at
                // 3.3 s, and that dialog then takes the place of the level-up popup.
                rateShown = RateCheck();
                if (rateShown)
                {
                    Handler.Instance.HandleDelay(() => Legion.DoodleLegion.Instance.UINext<RateState>(), 3.3f);
                }
            }

            // A level-up counts when the level after adding exp is the one that was next before,
            // and differs from the old one.
            if (newLevelup == nextLevelup && currentLevelup != newLevelup)
            {
                // level reached: fill progress from zero and grant the level reward
                SingletonScript<Handler>.Instance.StartCoroutine(ProgressTo(winHolder.GetComponent<UISprite>("win_01_panelwin01/win_01_panelnub01/progress"), 0, toProgress, 2));
                // The level reward is granted here even when its popup is skipped for the rate
                // dialog.
                GameData.Instance.UpdateItemInfo(newLevelup.type, newLevelup.count, true);

                adTime = 3.7f;
                if (!rateShown)
                {
                    Handler.Instance.HandleDelay(() =>
                    {
                        // The popup gets a single-item list built from the level's reward type and
                        // count and that item's icon.
                        List<ItemInfo> items = new List<ItemInfo>();
                        ItemInfo item = new ItemInfo();
                        item.ID = newLevelup.type;
                        item.icon = GameData.Instance.GetItemInfo(newLevelup.type).icon;
                        item.count = newLevelup.count;
                        items.Add(item);
                        Legion.DoodleLegion.Instance.UINext<RewardState>(string.Format("LEVEL UP TO {0}!", newLevelup.level), items);
                    }, 3.3f);
                }

                GameContext.Instance.st_current_level = newLevelup.level;

                FlurryLogger.Instance.Level(newLevelup.level);
            }
            else
            {
                GameContext.Instance.st_current_level = newLevelup.level;

                adTime = 3f;
                // If progress went down, the bar fills from empty instead of running backwards:
                // 0.8 before and 0.2 after gives a fill from 0 to 0.2.
                if (fromProgress > toProgress)
                {
                    fromProgress = 0;
                }
                SingletonScript<Handler>.Instance.StartCoroutine(ProgressTo(winHolder.GetComponent<UISprite>("win_01_panelwin01/win_01_panelnub01/progress"), fromProgress, toProgress, 2));
            }

            GameContext.Instance.st_bucks_earned += totalReward;

            if (playingSceneParam.missionInfo != null)
            {
                // At this point is_done still holds its value from before this win, which tells
                // first clears from retries; it is set to true just below.
                if (playingSceneParam.missionInfo.is_done)
                {
                    // re-complete flurry log
                    FlurryLogger.Instance.Mission_Retry_Complete(playingSceneParam.missionInfo.ID);
                }
                else
                {
                    FlurryLogger.Instance.Mission_First_Complete(playingSceneParam.missionInfo.ID);
                }

                GameContext.Instance.st_mission_complete += 1;

                // record completion
                playingSceneParam.missionInfo.is_done = true;

                // daily mission
                if (playingSceneParam.missionInfo.type == Mission.Daily)
                {
                    GameContext.Instance.daily_mission_complete = true;
                }
                else if (playingSceneParam.missionInfo.mission_group == Mission.EventMission)
                {
                    // Event missions increase the stored counter under sEventKey by one; a daily
                    // mission sets its flag instead and is never counted here.
                    GameContext.Instance.SetKvPref<int>(GameContext.sEventKey, GameContext.Instance.GetKvPref<int>(GameContext.sEventKey) + 1);
                }

                // Saves the completed mission, then stores its ID under TMP_MISSION.
                GameData.Instance.Update<MissionInfo>(playingSceneParam.missionInfo);

                GameContext.Instance.SetKvPref<string>(GameContext.TMP_MISSION, playingSceneParam.missionInfo.ID);

                LtoInfo li = GameData.Instance.GetLtoInfo(playingSceneParam.missionInfo.ID);
                if (li != null)
                {
                    // A mission with an LtoInfo entry has that entry reinitialised after
                    // completion.
                    li.Init();
                }
            }

            if (nextMission != null)
            {
                // The next mission, when there is one, is unlocked and saved.
                nextMission.is_locked = false;
                GameData.Instance.Update<MissionInfo>(nextMission);
            }
        }

        // Hides the join button and its label for players who already have VIP points and shows
        // them otherwise; this runs on every Reset, fresh or not.
        if (GameData.Instance.GetCurrentVipInfo().vip_point > 0)
        {
            winHolder.GetComponent<UIWidget>("win_01_panelwin01/win_01_join01/win_01_join01").enabled = false;
            winHolder.GetComponent<UIWidget>("win_01_panelwin01/win_01_join01/win_01_join01label").enabled = false;
        }
        else
        {
            winHolder.GetComponent<UIWidget>("win_01_panelwin01/win_01_join01/win_01_join01").enabled = true;
            winHolder.GetComponent<UIWidget>("win_01_panelwin01/win_01_join01/win_01_join01label").enabled = true;
        }
        
    }

    public void HideDoubleReward()
    {
        // Hides the ad view that the 3.2 s reveal showed; public, so other code can call it.
        NGUICompHolder winHolder = GetCompHolder("win_01panel");

        winHolder.GetChild("unityads_view").SetActiveRecursively(false);
    }

    bool RateCheck()
    {
        return true;
    }

	public override System.Collections.IEnumerator PopIn (jalriNor.UI.IUIState state, params object[] messages) {
        // Steps the base pop-in and yields each of its values, so the panel pops in just as the
        // base does.
        System.Collections.IEnumerator basePopIn = base.PopIn (state, messages);
        while (basePopIn.MoveNext())
        {
            yield return basePopIn.Current;
        }
	}

    /// <summary>
    /// Updates the label every frame on real time, so it animates while Time.timeScale is 0; with
    /// to = 99 over 2 s the label reads 49 at 1 s.
    /// </summary>
    System.Collections.IEnumerator NumberRoll(UILabel label, int from, int to, float time)
    {
        label.text = from.ToString();

        float startTime = Time.realtimeSinceStartup;
        float currentTime = 0;
        while (currentTime < time)
        {
            currentTime = Time.realtimeSinceStartup - startTime;

            label.text = (int)((to - from) * currentTime / time) + "";

            yield return null;
        }

        // The last frame can stop short of the target, so the final value is written after the
        // loop.
        label.text = to.ToString();
    }

    System.Collections.IEnumerator ProgressTo(UISprite us, float from, float to, float time)
    {
        float startTime = Time.realtimeSinceStartup;
        float currentTime = 0;
        while (currentTime < time)
        {
            currentTime = Time.realtimeSinceStartup - startTime;

            // Mathf.Lerp clamps t to 1, so the fill never goes past to even when a late frame
            // overshoots the time: from 0.2 to 0.6, it reads 0.4 at half time.
            us.fillAmount = Mathf.Lerp(from, to, currentTime / time);

            yield return null;
        }

        us.fillAmount = to;
    }

    public override void OnClick (GameObject go)
	{
        base.OnClick (go);

        PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);

        switch (go.name)
		{
            case "win_01_next01":
                // A full-screen ad with placement "15" is requested before leaving the panel.
                Adunion4Unity.Instance.ShowFullScreenAd ("15");
                Time.timeScale = 1;
                Legion.DoodleLegion.Instance.UINext<LoadingState> ();

                MainSceneParam param = new MainSceneParam ();

                // Event missions return to main state 6 without picking a next mission; others go
                // to the mission screen with the next mission when one exists.
                if (playingSceneParam.missionInfo.mission_group == Mission.EventMission)
                {
                    param.nextState = 6;
                }
                else
                {
                    param.nextState = (int)SceneStates.SubMenu;

                    // Overwrites the shared param's mission with the next one; when there is none,
                    // SubMenu opens with no mission attached.
                    playingSceneParam.missionInfo = GameData.Instance.GetNextMissionInfo(playingSceneParam.missionInfo);
                    
                    if (playingSceneParam.missionInfo != null)
                    {
                        param.missionInfo = playingSceneParam.missionInfo;
                    }
                }

                Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, param);
                NGUIManager.Instance.IsLocked = true;
                break;
            case "win_01_quit01":
                Time.timeScale = 1;
                Legion.DoodleLegion.Instance.UINext<LoadingState>();
                // Unlike the next button, quit loads the main scene with a null param.
                Legion.DoodleLegion.Instance.SceneLoadAsync (Global.Main, Global.Loading, null);
                NGUIManager.Instance.IsLocked = true;
                break;
            case "win_01_join01":
                Time.timeScale = 1;
                Legion.DoodleLegion.Instance.UINext<LoadingState>();
                MainSceneParam mainSceneParam = new MainSceneParam();
                // This branch does not lock NGUI input, unlike next and quit.
                mainSceneParam.nextState = 5;
                jalriNor.Cs.Singleton<Legion.DoodleLegion>.Instance.SceneLoadAsync(Global.Main, Global.Loading, mainSceneParam);
                break;
		}
	}

    public override jalriNor.UI.IUIState LastState{
        get{
            // Returns null whatever was set, so the panel has no previous state; the setter still
            // stores the value in the base.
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

    /// <summary>
    /// Static, so LoseState.OnShowAds reads and increments it to space out full ads; it is declared
    /// here but not changed in this class.
    /// </summary>
    public static int sShowCount = 0;

	public override void OnShowAds() {
        // Random.Range with float bounds returns a value in [0, 1], so the video icon shows on
        // about 60% of calls.
        float rnd = UnityEngine.Random.Range(0, 1f);
        if (rnd < 0.6f) {
            Adunion4Unity.Instance.ShowVideoIcon(Adunion4Unity.IconType.BOTTOM_LEFT);
        }
    }

    public override void OnHideAds() {
        DoodlePlatform.HideFeatureview();
    }
}
