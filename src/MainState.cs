/*
 * Runs the main menu screen. Init registers four component holders, caches the festival label and
 * hooks Update into the shared per-frame handler, which Destroy unhooks. Update keeps the offer
 * and festival time labels current from the info objects that Reset picks. Reset chooses the
 * offer, a random equipped weapon, the ad and daily popups, badge states and the festival button,
 * then rechecks guides and starts the main tutorial. Push and pop out first shrink the weapon view
 * if it is full screen, then run the base transition. OnClick routes each button to another state
 * and logs every click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Sound;
using jalriNor.UI;
using jalriNor.Unity;

public class MainState : AbsSniperPanelState
{
    private LtoInfo offeringLtoInfo;
    private GameObject weaponTimeGo;
    private UILabel weaponTimeLabel;
    private UISprite weaponTimeLabelBg;
    private FestivalInfo festivalInfo;
    private UILabel festivalLabel;
    /// <summary>
    /// Static, so it is shared by all instances and lasts for the process: only the first Reset
    /// that finds it true schedules the ads, and possibly the daily popup.
    /// </summary>
    private static bool firstAd = true;

    public MainState()
        : base()
    { }

    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("mainpanel", new Vector2(0.5f, 0.5f), Vector2.one));
        AddCompHolder(new WeaponDetailHolder(GetType(), "main_weapon_detail", new Vector2(0.85f, 0.5f), new Vector2(0.8f, 1f)));
        AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, true));
        AddCompHolder(new WeaponTextureHolder("weapontexturepanel", new Vector2(0.35f, 0.53f), new Vector2(0.75f, 0.76f)));

        festivalLabel = GetCompHolder("mainpanel").GetComponent<UILabel>("main_festivalpanel/main_festivallabel");

        // Update is driven by the handler, not by a MonoBehaviour; Destroy removes the same
        // delegate.
        SingletonScript<Handler>.Instance.AddUpdateAction(Update);
        // Hides the shared background panel under the UI root, together with all its children.
        SingletonScript<NGUIManager>.Instance.nguiRootHolder.GetRootTransform().Find("bgpanel").gameObject.SetActiveRecursively(false);
    }
    public override void Destroy()
    {
        base.Destroy();
        SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
    }

    private void Update()
    {
        // The recommend block shows only while an offer exists and its label is cached. The label
        // background shows only when GetTimeStr returns a non-empty string.
        if (offeringLtoInfo != null && weaponTimeLabel != null)
        {
            weaponTimeLabel.text = offeringLtoInfo.GetTimeStr();
            weaponTimeLabelBg.enabled = !string.IsNullOrEmpty(offeringLtoInfo.GetTimeStr());
            if (weaponTimeGo != null)
            {
                weaponTimeGo.SetActiveRecursively(true);
            }
        }
        else if (weaponTimeGo != null) {
            weaponTimeGo.SetActiveRecursively(false);
        }

        if (festivalLabel != null && festivalInfo != null)
        {
            festivalLabel.text = festivalInfo.GetTimeStr();
        }
    }

    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        WeaponTextureHolder wth = (WeaponTextureHolder)GetCompHolder("weapontexturepanel");
        // A full-screen weapon view is shrunk back before leaving, so it is not left at depth 9000
        // over the next screen.
        if (wth.fullScreen) {
            wth.Toggle();
        }
        // Steps the base coroutine by hand and yields each of its values, so the base delay runs
        // inside this coroutine.
        IEnumerator coroutine = base.PushOut(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }
    public override IEnumerator PopOut(IUIState state, params object[] messages)
    {
        WeaponTextureHolder wth = (WeaponTextureHolder)GetCompHolder("weapontexturepanel");
        if (wth.fullScreen)
        {
            wth.Toggle();
        }
        IEnumerator coroutine = base.PopOut(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }

    public override IEnumerator PopIn(IUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.PopIn(state, messages);
        while (coroutine.MoveNext()) {
            yield return coroutine.Current;
        }

        // Runs only after the base pop-in has finished.
        CheckGuideInfo();
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);

        // base.OnClick runs first. Names not listed here fall through and are still logged at the
        // end.
        switch (go.name)
        {
            case "main_playbutton":
                Singleton<DoodleLegion>.Instance.UINext<MissionState>();
                break;
			case "main_weaponbutton":
				Singleton<DoodleLegion>.Instance.UINext<WeaponTypeState>();
				break;
            case "main_shopbutton":
                // to Upgrade
                Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(WeaponDetailHolder.sWeaponInfo);
                break;
			case "main_moregamesbutton":
				DoodlePlatform.MoreGames();
				// The stored flag hides the red mark. Reset is called again with no messages so
				// the mark updates at once, which also picks a new random weapon.
				Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_MOREGAMES", true);
				Reset();
				break;
			case "main_dailybutton":
                Singleton<DoodleLegion>.Instance.UINext<DailyState>();
                break;
            case "main_framebtn":
                // The frame button does nothing while either full-screen ad is showing.
                if (!DoodlePlatform.IsFullScreenShowing() && !DoodlePlatform.IsFullScreenSmallIsShowing())
                {
                    Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(WeaponDetailHolder.sWeaponInfo);
                }
                break;
            case "main_paintbtn":
                // Opens paint selection only when the shown weapon has at least one paint.
                if (GameData.Instance.GetPaintInfos(WeaponDetailHolder.sWeaponInfo.ID).Count > 0)
                {
                    Singleton<DoodleLegion>.Instance.UINext<PaintSelectState>(WeaponDetailHolder.sWeaponInfo);
                }
                break;
            case "main_recommendbutton":
                Singleton<DoodleLegion>.Instance.UINext<PaymentState>(PaymentState.TYPE_PACKAGE);
				// This flag stops the recommend button's scale tween on later resets.
				Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_SALE", true);
				break;
            case "main_festivalbutton":
                Singleton<DoodleLegion>.Instance.UINext<FestivalState>(festivalInfo);
                break;
        }

        Singleton<FlurryLogger>.Instance.btn_MainPage(go.name);
    }
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);

        GetCompHolder("main_topbar").Reset(messages);

		// The offer is cleared first so that Update hides the recommend block when no offering LTO
		// remains. When there are several, the first in the list is used and initialised.
		offeringLtoInfo = null;
		List<LtoInfo> ltoInfos = GameData.Instance.GetOfferingLtoInfosWithoutWeapon();
		if (ltoInfos.Count > 0)
		{
			offeringLtoInfo = ltoInfos[0];
            offeringLtoInfo.Init();
        }

        weaponTimeLabel = GetCompHolder("mainpanel").GetComponent<UILabel>("main_recommend/main_recommendlabel");
        weaponTimeLabelBg = GetCompHolder("mainpanel").GetComponent<UISprite>("main_recommend/main_recommendlabelbg");
        weaponTimeGo = GetCompHolder("mainpanel").GetChild("main_recommend");

        // weapon
        WeaponInfo weaponInfo = GameData.Instance.GetEquipedWeaponInfo(Random.Range(1, 4));
        GetCompHolder("main_weapon_detail").Reset(weaponInfo);
        // A shown weapon whose paint has run out offers to recharge it, once the menu is left to itself
        // (after the guide and daily popups have had their turn).
        if (weaponInfo.paintInfo != null && weaponInfo.paintInfo.recharge && !weaponInfo.paintInfo.IsAavailable())
        {
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                // When the 1.5 s delay fires, the popup is dropped if input is locked, another
                // state is current, or the shown weapon has changed since.
                if (!SingletonScript<NGUIManager>.Instance.IsInputLocked && Singleton<DoodleLegion>.Instance.UICurrent() == this && WeaponDetailHolder.sWeaponInfo == weaponInfo)
                {
                    Singleton<DoodleLegion>.Instance.UINext<RechargeState>(weaponInfo);
                }
            }, 1.5f);
        }

        // Both branches show ads only once per process through firstAd. After the main-play
        // tutorial is done, the delay is 1.5 s and the daily popup may follow; before that, the
        // delay is 0.1 s and there is no daily popup.
        if (SniperTutorialManager.Instance.GetOrNew<MainPlay>().IsDone)
        {
            if (firstAd)
            {
                firstAd = false;

				SingletonScript<Handler>.Instance.HandleDelay(() =>
                {
                    DoodlePlatform.ShowAds();
                }, 1.5f);

                // daily
                if (SingletonScript<Global>.Instance.daily.show || SingletonScript<Global>.Instance.daily.GetAvailableDayCount() >= 1)
                {
                    ShowDaily();
                }
            }
		}
		else
		{
			if (firstAd)
			{
				firstAd = false;
                
				SingletonScript<Handler>.Instance.HandleDelay (() => {
					DoodlePlatform.ShowAds ();
				}, 0.1f);
			}
		}

		// The more-games red mark stays visible until more games has been opened once.
		if (Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_MOREGAMES"))
		{
			GetCompHolder("mainpanel").GetComponent<UISprite>("main_moregamespanel/main_moregamered").enabled = false;
		}
		else
		{
			GetCompHolder("mainpanel").GetComponent<UISprite>("main_moregamespanel/main_moregamered").enabled = true;
		}

		// Once the sale has been opened, this only ever turns the tween off.
		if (Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_SALE", false))
		{
			GetCompHolder("mainpanel").GetComponent<TweenScale>("main_recommend").enabled = false;
		}

        festivalInfo = Singleton<FestivalManager>.Instance.GetAvailableFestival();
        // The festival panel needs both an available festival and the daily mission unlocked;
        // otherwise it and its children are hidden.
        if (festivalInfo != null && GameData.Instance.IsMissionUnlock("daily"))
        {
            GetCompHolder("mainpanel").GetChild("main_festivalpanel").SetActiveRecursively(true);
            NGUIRes.SetSprite(GetCompHolder("mainpanel").GetComponent<UISprite>("main_festivalpanel/main_festivalbutton"), festivalInfo.icon2);
        }
        else
        {
            GetCompHolder("mainpanel").GetChild("main_festivalpanel").SetActiveRecursively(false);
        }

        CheckGuideInfo();

        SniperTutorialManager.Instance.StartTutorial<MainPlay>();

		DoodlePlatform.ClearNotification();
    }

    /// <summary>
    /// Locks the UI, then after one second unlocks it and opens the package offer, but only if the
    /// main state is still current. The first offering LTO is read when the delay fires, so that
    /// list must not be empty then.
    /// </summary>
    private void ShowLto()
    {
        SingletonScript<NGUIManager>.Instance.IsLocked = true;
        SingletonScript<Handler>.Instance.HandleDelay(() =>
        {
            SingletonScript<NGUIManager>.Instance.IsLocked = false;
            if ((Singleton<DoodleLegion>.Instance.UICurrent()).Key().Equals("MainState"))
            {
                Singleton<DoodleLegion>.Instance.UINext<RecommendPackageState>(GameData.Instance.GetOfferingLtoInfos()[0]);
            }
        }, 1f);
    }
    /// <summary>
    /// Uses the same lock-then-delay pattern as ShowLto. The show flag is cleared at once, before
    /// the delayed open.
    /// </summary>
    private void ShowDaily()
    {
        SingletonScript<NGUIManager>.Instance.IsLocked = true;
        
        SingletonScript<Global>.Instance.daily.show = false;

        SingletonScript<Handler>.Instance.HandleDelay(() =>
        {
            SingletonScript<NGUIManager>.Instance.IsLocked = false;
            if ((Singleton<DoodleLegion>.Instance.UICurrent()).Key().Equals("MainState"))
            {
                Singleton<DoodleLegion>.Instance.UINext<DailyState>();
            }
        }, 1f);
    }
    public override IUIState LastState
    {
        // Going back from the main menu always leads to the quit state, whatever was assigned.
        get
        {
            return SingletonScript<NGUIManager>.Instance.GetState(typeof(QuitState).Name);
        }
        set
        {
            base.LastState = value;
        }
    }
    public override void OnShowAds()
    {
        // Shows a full-screen ad under the fixed id passed here, plus a video icon at the bottom
        // right.
        Adunion4Unity.Instance.ShowFullScreenAd("12");
        Adunion4Unity.Instance.ShowVideoIcon(Adunion4Unity.IconType.RIGHT_BOTTOM);
    }
    public override void OnHideAds()
    {
    }
}
