/*
 * Drives a tabbed player screen with four pages: statistics and equipped weapons, achievements,
 * daily challenges, and VIP tiers. Init registers the panels and loads VIP data. OnClick turns
 * button names into page changes, navigation to other states, VIP paging, and reward claims. Reset
 * and ShowPage then redraw the chosen page from GameData and GameContext. The last shown page is
 * kept in lastPageInfo, so a Reset with no message redraws the same tab and OnShowAds picks its
 * banner from it.
 */
using Mr.J;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Unity.Utils;
using jalriNor.Unity.GameObjects;
using jalriNor.Cs;


public class PlayerInfoState : AbsSniperPanelState
{
    /// <summary>
    /// Index into vipInfos of the tier shown as "current" on the VIP page. The arrow buttons move
    /// it, and it is clamped to the range 0 to vipInfos.Count - 1.
    /// </summary>
    private int vipOffset = 0;
    /// <summary>
    /// VIP tier list read once in Init. Only its Count is used here, as the upper bound for
    /// vipOffset.
    /// </summary>
    private List<VipInfo> vipInfos;
    /// <summary>
    /// Real time of the last accepted reward claim. It starts at 0, so the first claim is accepted
    /// once the app has run for more than 0.5 seconds.
    /// </summary>
    private float lastRewardTime;
    /// <summary>
    /// The numeric values 0 to 3 double as the tab indices passed to UISwitcher.Switch. They can
    /// also be passed boxed as the first message to Reset.
    /// </summary>
    public enum PageInfo
    {
        PlayerInfo = 0,
        Achieve,
        DailyChallenge,
        Vip,
    }

    public PlayerInfoState()
    {
    }

    /// <summary>
    /// The six holders must exist before any Reset or ShowPage, since both look them up by these
    /// exact names. vipOffset starts at the index GameData reports for the player's current tier.
    /// </summary>
    override public void Init()
    {
        this.AddCompHolder(new NGUICompHolder("playerinfotabpanel", new Vector2(0.5f, 0.5f), Vector2.one));
        this.AddCompHolder(new NGUICompHolder("playerinfopanel", new Vector2(0.5f, 0.5f), Vector2.one));
        this.AddCompHolder(new NGUICompHolder("achievepanel", new Vector2(0.5f, 0.5f), Vector2.one));
        this.AddCompHolder(new NGUICompHolder("dailychallengepanel", new Vector2(0.5f, 0.5f), Vector2.one));
        this.AddCompHolder(new NGUICompHolder("VIPpanel", new Vector2(0.5f, 0.5f), Vector2.one));
        this.AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, false));
        Singleton<DoodleLegion>.Instance.EventRegister<VipInfo>(this.OnVipInfo);
        vipInfos = GameData.Instance.GetVipInfos();
        vipOffset = GameData.Instance.GetCurrentVipInfoIndex();

        OnVipInfo(GameData.Instance.GetCurrentVipInfo());
	}

    /// <summary>
    /// Removes the handler added in Init, so that VipInfo events do not reach this state after it
    /// is destroyed.
    /// </summary>
    override public void Destroy()
    {
        base.Destroy();
        Singleton<DoodleLegion>.Instance.EventUnregister<VipInfo>(this.OnVipInfo);
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Tab buttons only redraw a page, while other buttons
    /// may change saved data or push another UI state.
    /// </summary>
    override public void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "playerinfo_btn06":
                this.ShowPage(PageInfo.PlayerInfo);
                break;
            case "playerinfo_btn07":
                this.ShowPage(PageInfo.Achieve);
                break;
            case "playerinfo_btn08":
				this.ShowPage(PageInfo.DailyChallenge);
                break;
            case "playerinfo_btn09":
				this.ShowPage(PageInfo.Vip);
                break;
            // Three weapon panels share this button name. The parent object's name tells which
            // equipped weapon type opens in WeaponUpgradeState.
            case "playerinfo_btn10":
                switch (go.transform.parent.name) {
                    case "playerinfo_panelweapon01":
	                    Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER));
                        break;
                    case "playerinfo_panelweapon02":
                        Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT));
                        break;
                    case "playerinfo_panelweapon03":
                        Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL));
                        break;
                }
                break;
            case "VIP_goldbtn03":
                Singleton<DoodleLegion>.Instance.UINext<PaymentState>("item02");
                break;
            // Moves one tier back and clamps the result. For example, an offset of 0 becomes -1,
            // then Min(Count-1, -1) = -1 and Max(0, -1) = 0. Reset with no messages then redraws
            // lastPageInfo.
            case "arrow_left":
            case "arrow_leftbg":
                this.vipOffset--;
                this.vipOffset = Mathf.Max(0, Mathf.Min(this.vipInfos.Count - 1, this.vipOffset));
                this.Reset();
                break;
            // Moves one tier forward and clamps the result. With 4 tiers and an offset of 3, it
            // becomes 4, then Min(3, 4) = 3, so the view stays on the last tier.
            case "arrow_right":
            case "arrow_rightbg":
                this.vipOffset++;
                this.vipOffset = Mathf.Max(0, Mathf.Min(this.vipInfos.Count - 1, this.vipOffset));
                this.Reset();
                break;
            // Claim button shared by the achievement and daily challenge lists. Taps within 0.5
            // real seconds of the last accepted claim are ignored, which keeps a quick double tap
            // from starting two claims.
            case "achieve_goldbtn03":
                if (Time.realtimeSinceStartup - lastRewardTime > 0.5f)
                {
                    lastRewardTime = Time.realtimeSinceStartup;

                    var click = go.GetComponent<NGUIClick>();
                    // The list item's data object is attached to the NGUIClick component. Its
                    // runtime type decides which kind of reward is claimed.
                    if (click.obj is AchievementInfo)
                    {
                        AchievementInfo achievementInfo = (AchievementInfo)click.obj;
                        // The is_rewarded check and flag stop a second payout for the same entry.
                        // The flag is set and saved through GameData before the item count is
                        // raised.
                        if (!achievementInfo.is_rewarded)
                        {
                            achievementInfo.is_rewarded = true;
                            GameData.Instance.Update(achievementInfo);
                            GameData.Instance.UpdateItemInfo(achievementInfo.reward_id, achievementInfo.reward_count, true);
                            // The list is redrawn before RewardState is pushed, so the claimed row
                            // already shows as rewarded. The popup gets a single ItemInfo built
                            // from the reward id, count, and the icon of the stored item.
                            this.Reset(PageInfo.Achieve);

                            List<ItemInfo> rewards = new List<ItemInfo>();
                            ItemInfo itemInfo = new ItemInfo();
                            itemInfo.ID = achievementInfo.reward_id;
                            itemInfo.icon = GameData.Instance.GetItemInfo(achievementInfo.reward_id).icon;
                            itemInfo.count = achievementInfo.reward_count;
                            rewards.Add(itemInfo);
                            Singleton<DoodleLegion>.Instance.UINext<RewardState>("REWARD", rewards);

                            Singleton<FlurryLogger>.Instance.Achievement(achievementInfo.id);

                        }
                    }
                    else if (click.obj is DailyChallengeInfo)
                    {
                        DailyChallengeInfo dailychallengeInfo = (DailyChallengeInfo)click.obj;
                        // Same claim sequence as the achievement branch. It saves the flag, grants
                        // the item, redraws the daily challenge tab, shows the popup, and logs the
                        // id.
                        if (!dailychallengeInfo.is_rewarded)
                        {
                            dailychallengeInfo.is_rewarded = true;
                            GameData.Instance.Update(dailychallengeInfo);
                            GameData.Instance.UpdateItemInfo(dailychallengeInfo.reward_id, dailychallengeInfo.reward_count, true);
                            this.Reset(PageInfo.DailyChallenge);

                            List<ItemInfo> rewards = new List<ItemInfo>();
                            ItemInfo itemInfo = new ItemInfo();
                            itemInfo.ID = dailychallengeInfo.reward_id;
                            itemInfo.icon = GameData.Instance.GetItemInfo(dailychallengeInfo.reward_id).icon;
                            itemInfo.count = dailychallengeInfo.reward_count;
                            rewards.Add(itemInfo);
                            Singleton<DoodleLegion>.Instance.UINext<RewardState>("REWARD", rewards);

                            Singleton<FlurryLogger>.Instance.Daily_Task(dailychallengeInfo.id);

                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// messages[0], when present, is unboxed as int, which accepts a boxed int or a boxed PageInfo.
    /// The whole messages array is also passed to the top bar holder first.
    /// </summary>
    override public void Reset(params object[] messages)
    {
        SingletonScript<NGUIManager>.Instance.IsLocked = false;
        this.GetCompHolder("main_topbar").Reset(messages);

        PageInfo pageInfo = this.lastPageInfo;
        if (messages.Length > 0)
        {
            pageInfo = (PageInfo)(int)messages[0];
        }

        this.ShowPage(pageInfo);
        // The NGUIManager lock is cleared right away and again after a 0.3 second delay.
        SingletonScript<Handler>.Instance.HandleDelay(() =>{
            
            SingletonScript<NGUIManager>.Instance.IsLocked = false;
        }, 0.3f, true);
    }

    /// <summary>
    /// Defaults to PlayerInfo (0) until the first ShowPage, so a Reset without messages on first
    /// use opens the statistics tab.
    /// </summary>
    private PageInfo lastPageInfo;
    /// <summary>
    /// Refreshes the red markers on the achievement and daily challenge tabs. It then turns on
    /// exactly one of the four page panels, fills that page, and switches the tab bar to the
    /// matching index.
    /// </summary>
    private void ShowPage(PageInfo pageInfo)
    {
        lastPageInfo = pageInfo;
        var holder = this.GetCompHolder("playerinfotabpanel");
        UISwitcher switcher = holder.GetComponent<UISwitcher>("_UI/Switch_Tab");
        AchievementAdapter achievementAdapter = this.GetCompHolder("achievepanel").go.GetComponent<AchievementAdapter>();
        DailyChallengeAdapter dailychallengeAdapter = this.GetCompHolder("dailychallengepanel").go.GetComponent<DailyChallengeAdapter>();

        // The red marker on the achievements tab reflects whether GameData reports an achievement
        // as available.
        if (GameData.Instance.IsAvailableAchievement())
        {
            holder.GetComponent<UISprite>("playerinfo_stylebtn02/playerinfo_red").enabled = true;
        }
        else
        {
            holder.GetComponent<UISprite>("playerinfo_stylebtn02/playerinfo_red").enabled = false;
        }

        if (GameData.Instance.IsAvailableDailyChallenge())
        {
            holder.GetComponent<UISprite>("playerinfo_stylebtn03/playerinfo_red").enabled = true;
        }
        else
        {
            holder.GetComponent<UISprite>("playerinfo_stylebtn03/playerinfo_red").enabled = false;
        }

        switch (pageInfo)
        {
            case PageInfo.Achieve:
                {
                    this.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("achievepanel").go.SetActiveRecursively(true);
                    this.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);

                    // The adapter rebuilds its rows from fresh GameData items. Every NGUIClick
                    // under the list root is then re-hooked, with ClearListener called before
                    // adding, so each row reports to this state's handlers.
                    achievementAdapter.Items = GameData.Instance.GetAchievementInfos();
                    achievementAdapter.Reset();
                    NGUIClick[] clicks = achievementAdapter.rootTrans.GetComponentsInChildren<NGUIClick>();
                    for (int i = 0; i < clicks.Length; i++)
                    {
                        NGUIClick click = clicks[i];
                        click.ClearListener();
                        click.onOriginClick += this.OnClick;
                        click.onDrag += this.OnDrag;
                        click.onPress += this.OnPress;
                        click.onHover += this.OnHover;
                    }
                    switcher.Switch(1);
                }
                break;
            case PageInfo.DailyChallenge:
                {
                    this.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(true);
                    this.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);

                    // Same rebinding as the achievement page, using the daily challenge list and
                    // tab index 2.
                    dailychallengeAdapter.Items = GameData.Instance.GetDailyChallenges();
                    dailychallengeAdapter.Reset();
                    NGUIClick[] clicks = dailychallengeAdapter.rootTrans.GetComponentsInChildren<NGUIClick>();
                    for (int i = 0; i < clicks.Length; i++)
                    {
                        NGUIClick click = clicks[i];
                        click.ClearListener();
                        click.onOriginClick += this.OnClick;
                        click.onDrag += this.OnDrag;
                        click.onPress += this.OnPress;
                        click.onHover += this.OnHover;
                    }
                    switcher.Switch(2);
                }
                break;
            case PageInfo.Vip:
                {
					this.GetCompHolder("playerinfopanel").go.SetActiveRecursively(false);
					this.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
					this.GetCompHolder("VIPpanel").go.SetActiveRecursively(true);

					//  VIP progress
                    int st_vippoint = Singleton<GameContext>.Instance.st_vippoint;
					int st_vippoint_total = GameData.Instance.GetNextVipInfo().vip_point;
					this.GetCompHolder("VIPpanel").GetComponent<UILabel>("VIP_itempanel01/VIP_levellabel").text = st_vippoint + "/" + st_vippoint_total;
					this.GetCompHolder("VIPpanel").GetComponent<UISprite>("VIP_itempanel01/VIP_progress").fillAmount = (float)st_vippoint / (float)st_vippoint_total;

					//  VIP infos
					VipInfo currentInfo = GameData.Instance.GetVipInfoOffset(vipOffset);
					// When both lookups return the same entry, vipOffset is at the top tier. The
					// "next" card then reads "Max", and the current card and arrow are hidden.
					VipInfo nextInfo = GameData.Instance.GetVipInfoOffset(vipOffset + 1);
					this.SetVipInfo(this.GetCompHolder("VIPpanel").GetChild("VIP_current"), currentInfo, false);
					this.SetVipInfo(this.GetCompHolder("VIPpanel").GetChild("VIP_next"), nextInfo, currentInfo == nextInfo);

					if (currentInfo == nextInfo)
					{
						this.GetCompHolder("VIPpanel").GetChild("VIP_current").SetActiveRecursively(false);
						this.GetCompHolder("VIPpanel").GetChild("arrow").SetActiveRecursively(false);
						// A single card is centred at an anchor x of 0.5. When two cards are
						// shown, the next card moves to 0.75 so the current card and arrow fit
						// beside it.
						this.GetCompHolder("VIPpanel").GetComponent<UIAnchor>("VIP_next").relativeOffset.x = 0.5f;
					}
					else
					{
						this.GetCompHolder("VIPpanel").GetChild("VIP_current").SetActiveRecursively(true);
						this.GetCompHolder("VIPpanel").GetChild("arrow").SetActiveRecursively(true);
						this.GetCompHolder("VIPpanel").GetComponent<UIAnchor>("VIP_next").relativeOffset.x = 0.75f;
					}
                    // Logs the VIP page opening with the key of the state that was shown before
                    // the current one.
                    Singleton<FlurryLogger>.Instance.open_Vip(SingletonScript<NGUIManager>.Instance.CurrentState.LastState.Key());

                    switcher.Switch(3);
                }
                break;
            default:
                {
                    this.GetCompHolder("playerinfopanel").go.SetActiveRecursively(true);
                    this.GetCompHolder("achievepanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("dailychallengepanel").go.SetActiveRecursively(false);
                    this.GetCompHolder("VIPpanel").go.SetActiveRecursively(false);

                    // The two report labels fill a format string from GameContext with seven
                    // statistics each, in the order listed. The placeholders in missionreport_l
                    // and missionreport_r must match that order.
                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_info101").text = string.Format(Singleton<GameContext>.Instance.missionreport_l,
						Singleton<GameContext>.Instance.st_enemy_killed_total,
						Singleton<GameContext>.Instance.st_headshot_total,
						Singleton<GameContext>.Instance.st_explode_killed,
						Singleton<GameContext>.Instance.st_sniper_killed,
						Singleton<GameContext>.Instance.st_assault_killed,
						Singleton<GameContext>.Instance.st_pistol_killed,
						Singleton<GameContext>.Instance.st_quick_killed
					);

					this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_info102").text = string.Format(Singleton<GameContext>.Instance.missionreport_r,
						Singleton<GameContext>.Instance.st_time_played,
						Singleton<GameContext>.Instance.st_mission_complete,
						Singleton<GameContext>.Instance.st_bucks_earned,
						Singleton<GameContext>.Instance.st_weapon_owned,
						Singleton<GameContext>.Instance.st_powerup_used,
						Singleton<GameContext>.Instance.st_gold_spent,
						Singleton<GameContext>.Instance.st_highest_rating
					);

					int exp = GameData.Instance.GetItemInfo("itemexp").count;

                    // The rank label and "LV." label come from the current level entry, while the
                    // bar fill comes from GetLevelupProgress.
                    Levelup currentLevelup = GameData.Instance.GetCurrentLevelup();
                    Levelup nextLevelup = GameData.Instance.GetNextLevelup();

                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_playername1").text = currentLevelup.rank;

					this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_vip_level").text = GameData.Instance.GetVipName();

					this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_vip_level1").text = "VIP " + GameData.Instance.GetVipName();

                    int st_vippoint = Singleton<GameContext>.Instance.st_vippoint;
					// Same points-over-next-tier ratio as on the VIP page, shown here as a smaller
					// bar.
					int st_vippoint_total = GameData.Instance.GetNextVipInfo().vip_point;
					this.GetCompHolder("playerinfopanel").GetComponent<UISprite>("playerinfo_progressvip").fillAmount = (float)st_vippoint / (float)st_vippoint_total;

                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_levellabel").text = "LV." + currentLevelup.level;
                    this.GetCompHolder("playerinfopanel").GetComponent<UISprite>("playerinfo_progress").fillAmount = GameData.Instance.GetLevelupProgress();
                    // The names of the equipped sniper, assault and pistol weapons, in the same
                    // three panels whose buttons open WeaponUpgradeState.
                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon01/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER).name;
                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon02/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT).name;
                    this.GetCompHolder("playerinfopanel").GetComponent<UILabel>("playerinfo_panelweapon101/playerinfo_panelweapon03/playerinfo_packgetitle02").text = GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL).name;
                    switcher.Switch(0);
                }
                break;
        }
        OnShowAds();
    }

    /// <summary>
    /// Fills one VIP card. When max is true, the title is replaced with "Max" but the tier's
    /// description is still shown.
    /// </summary>
    private void SetVipInfo(GameObject view, VipInfo vipInfo, bool max)
    {
        if (! max)
        {
            view.GetChild<UILabel>("VIP_title").text = vipInfo.name;
            view.GetChild<UILabel>("VIP_contents").text = vipInfo.description;
        }
        else
        {
			view.GetChild<UILabel>("VIP_title").text = "Max";
			view.GetChild<UILabel>("VIP_contents").text = vipInfo.description;
        }
    }

    private void OnVipInfo(VipInfo vipInfo)
    {
    }
    /// <summary>
    /// Called at the end of every ShowPage. The statistics, achievement and daily challenge pages
    /// show the feature view at the bottom, while the VIP page hides it.
    /// </summary>
    override public void OnShowAds()
    {
        switch (this.lastPageInfo)
        {
            case PageInfo.PlayerInfo:
                DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
                break;
            case PageInfo.Achieve:
                DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
                break;
            case PageInfo.DailyChallenge:
                DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
                break;
            case PageInfo.Vip:
                DoodlePlatform.HideFeatureview();
                break;
            default:
                DoodlePlatform.HideFeatureview();
                break;
        }
    }

    /// <summary>
    /// Hides the feature view whatever page is showing.
    /// </summary>
    override public void OnHideAds()
    {
        DoodlePlatform.HideFeatureview();
    }
}
