/*
 * Drives the in-game HUD and turns touch input into player actions. Init registers handlers for
 * item, headshot, NPC warning, hide and soccer events, and Destroy removes them. Reset resumes
 * time and works out a mission objective count. It then subscribes to a GameContext key so each
 * change redraws the "description(current/goal)" label, and it starts a tutorial for certain
 * mission IDs. Leaving the state by push or pop cancels any reload and freezes time. LastState
 * points to PauseState, so the pause buttons open the pause screen through UILast. Drags rotate
 * the view, skill buttons use skills, and the fire button drives the Fire state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Unity.Tween;

using jalriNor.Unity.Input;
using jalriNor.Unity.Screens;

using jalriNor.Excel;
using jalriNor.Sniper.Messages;
using jalriNor.Legion.UI;

/// <summary>
/// 测试UI(游戏开始状态)
/// </summary>
public class PlayingState : AbsSniperPanelState
{
    //fire按钮
    private UIButton fireBtn;
    private UISprite fireUs;
    //私有变量
    private UILabel targetLabel;
    /// <summary>
    /// Mission description with newlines removed. It is the prefix of every progress label that
    /// OnTargetKey writes.
    /// </summary>
    private string targetDes;

    //监听GameKey
    private string targetKey;
    /// <summary>
    /// Goal count shown after the slash. Reset sets it per mission type and floors it at 1 except
    /// for type 4.
    /// </summary>
    private int targetValue;

    //NPC携带某个物品后的当前最后状态
    private NpcWarningEvent lastNpcWarningEvent = null;

    //初始化Resources
    public override void Init()
    {
        //添加游戏视图组件及初始化子组件
        AddCompHolder(new NGUICompHolder("play_01panel", new Vector2(0.5f, 0.5f), Vector2.one));

        // Each handler is registered once here and removed in Destroy. Each one wraps its work in
        // try/catch, so a missing UI child or component is silently ignored.
        DoodleLegion.Instance.EventRegister<ItemInfo>(OnItemInfo);
        DoodleLegion.Instance.EventRegister<HeadShotEvent>(OnHeadShotEvent);
        DoodleLegion.Instance.EventRegister<NpcWarningEvent>(OnNpcWarningEvent);
        DoodleLegion.Instance.EventRegister<HidePlayingEvent>(OnHidePlayingEvent);

        //绑定踢进足球门的事件
        DoodleLegion.Instance.EventRegister<SoccerGoalEvent>(OnSoccerGoalEvent);
        //绑定踢出足球门外的事件
        DoodleLegion.Instance.EventRegister<SoccerOutEvent>(OnSoccerOutEvent);

        fireBtn = GetCompHolder("play_01panel").GetComponent<UIButton>("play_01_firebtn01");
        fireUs = GetCompHolder("play_01panel").GetComponent<UISprite>("play_01_firebtn01");
        // Deactivates the root's bgpanel and all its children. Nothing in this class turns it back
        // on.
        SingletonScript<NGUIManager>.Instance.nguiRootHolder.GetRootTransform().Find("bgpanel").gameObject.SetActiveRecursively(false);
    }

    public override IEnumerator PopIn(IUIState state, params object[] messages)
    {
        // Steps the base coroutine by hand and forwards every yielded value, so the check below
        // runs only after the base transition has finished.
        IEnumerator coroutine = base.PopIn(state, messages);
        while (coroutine.MoveNext())
            yield return coroutine.Current;

        // Only a return from PowerUpsBuyState restores time here. Any other state popping in
        // leaves the time scale as it is in this method.
        if (state is PowerUpsBuyState)
        {
            Time.timeScale = 1.0f;
        }
    }

    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.PushIn(state, messages);
        while (coroutine.MoveNext())
            yield return coroutine.Current;
    }

    public override IEnumerator PopOut(IUIState state, params object[] messages)
    {
        // A reload in progress is cut back to Idle before time is frozen, so the player never
        // leaves the HUD halfway through a reload.
        if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Reload)
        {
            GameManager.Instance.playerController.fsmMachine.InterruptState(PlayerState.Idle);
        }
        
        //暂停游戏
        Time.timeScale = 0.0f;
        // Time is already 0 when the base pop-out runs, so the game stays frozen while the next
        // state, such as PauseState, takes over.
        IEnumerator coroutine = base.PopOut(state, messages);
        while (coroutine.MoveNext())
            yield return coroutine.Current;
    }

    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        // Same reload cancel and freeze as PopOut, for the push path.
        if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Reload)
        {
            GameManager.Instance.playerController.fsmMachine.InterruptState(PlayerState.Idle);
        }
        
        //暂停游戏
        Time.timeScale = 0.0f;
        IEnumerator coroutine = base.PushOut(state, messages);
        while (coroutine.MoveNext())
            yield return coroutine.Current;
    }

    //重置状态(切换回该状态从);
    public override void Reset(params object[] messages)
    {
        // Counterpart of the Pause event that PauseState.Reset posts.
        DoodleLegion.Instance.EventPost(SoundOperator.OperatorType.Continue);

        //启动游戏计时
        Time.timeScale = 1.0f;

        //重置
        base.Reset(messages);
        //重载任务目标信息
        PlayingSceneParam param = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);
        // If there is no parameter or no mission, all objective setup is skipped, and targetKey
        // and targetValue keep their earlier values.
        if (param != null && param.missionInfo != null)
        {
            targetDes = param.missionInfo.description.Replace("\n", string.Empty);
            targetLabel = GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_target01");

            //MissionInfo_01,MissionInfo_02新手箱
            if (param.missionInfo.weapon_type == WeaponInfo.TYPE_SNIPER)
            {
                // The sniper rifle shows the slow-motion button and its holder, whose click uses
                // HoldBreathSkill. Every other type hides both.
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01").SetActiveRecursively(true);
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01p").SetActiveRecursively(true);
            }
            else
            {
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01").SetActiveRecursively(false);
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01p").SetActiveRecursively(false);
            }
            // Exact ID matches in an else-if chain, so at most one tutorial starts per Reset.
            if (param.missionInfo.ID.Equals("MissionInfo_01"))
            {
                SniperTutorialManager.Instance.StartTutorial<Mission1Zoom>();
            }
            else if (param.missionInfo.ID.Equals("MissionInfo_02"))
            {
                SniperTutorialManager.Instance.StartTutorial<Mission2Zoom>();
            }
            //EagleEye
            else if (param.missionInfo.ID.Equals("MissionInfo_itemtutorial_01"))
            {
                SniperTutorialManager.Instance.StartTutorial<SkillEagleEye>();
            }
            //ExplodeBUllet
            else if (param.missionInfo.ID.Equals("MissionInfo_itemtutorial_02"))
            {
                SniperTutorialManager.Instance.StartTutorial<SkillExplodeBullet>();
            }
            //UnlimitCart
            else if (param.missionInfo.ID.Equals("MissionInfo_itemtutorial_03"))
            {
                SniperTutorialManager.Instance.StartTutorial<SkillUnlimitCart>();
            }

            //destroyKey获取目标数
            if (param.missionInfo.type == 4)
            {
                // Type 4 watches the first context key of the win trigger and parses its second
                // value as the goal. A non-numeric value makes int.Parse throw out of Reset. The
                // label text is first written by the OnTargetKey call below.
                GameContextBoolExpression exp = GameContextBoolExpression.Get(param.missionInfo.win_trigger);

                targetKey = exp.gameContextKeys[0];
                targetValue = int.Parse(exp.values[1]);

                GameContext.Instance.RegisterKvListener<int>(targetKey, OnTargetKey);
                // Called at once with the current value so the label shows progress before the
                // first change arrives. The oldValue argument is not used by the handler.
                OnTargetKey(targetKey, 0, GameContext.Instance.GetKv<int>(targetKey));
            }
            //destroyer获取目标数
            else if (param.missionInfo.type == 6)
            {
                // Type 6 uses the same parsing as type 4, except that a parse failure is
                // swallowed.
                targetLabel.text = targetDes;
                GameContextBoolExpression exp = GameContextBoolExpression.Get(param.missionInfo.win_trigger);

                targetKey = exp.gameContextKeys[0];
                try
                {
                    targetValue = int.Parse(exp.values[1]);
                }
                catch (Exception)
                {
                }
                // On a failed parse targetValue keeps its previous value, which is 0 the first
                // time. Max then makes the goal 1.
                targetValue = Mathf.Max(1, targetValue);

                GameContext.Instance.RegisterKvListener<int>(targetKey, OnTargetKey);
                OnTargetKey(targetKey, 0, GameContext.Instance.GetKv<int>(targetKey));
            }
            //kill_target_count获取目标数
            else
            {
                // All other types count kills against the number of this mission's spawn entries
                // tagged "Target".
                targetLabel.text = targetDes;
                targetKey = "og_kill_target_count";
                targetValue = 0;
                List<SpawnInfo> infos = GameData.Instance.GetSpawnInfos(param.missionInfo.ID);
                for (int i = 0; i < infos.Count; i++)
                {
                    if (infos[i].tag.Equals("Target"))
                    {
                        targetValue++;
                    }
                }
                // Mission with no tagged spawns gets a goal of 1. With 3 tagged spawns and no
                // kills yet, the label reads "desc([ff0000]0/3[-])".
                targetValue = Mathf.Max(1, targetValue);

                GameContext.Instance.RegisterKvListener<int>(targetKey, OnTargetKey);
                OnTargetKey(targetKey, 0, GameContext.Instance.GetKv<int>(targetKey));
            }
        }

        // Fills the three skill slots through the same handler the ItemInfo event uses, so the
        // counters are correct even before any event fires.
        OnItemInfo(GameData.Instance.GetItemInfo("item05"));
        OnItemInfo(GameData.Instance.GetItemInfo("item04"));
        OnItemInfo(GameData.Instance.GetItemInfo("item06"));

        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Hide();
        }

        //初始化头部爆头视图及警告视图
        GetCompHolder("play_01panel").GetChild("headshot").SetActiveRecursively(false);
        // Popups left active from an earlier session are switched off on every Reset.
        GetCompHolder("play_01panel").GetChild("warning").SetActiveRecursively(false);
        //初始化踢到球结束视图和踢到球界外的视图
        GetCompHolder("play_01panel").GetChild("tips_goal").SetActiveRecursively(false);
        GetCompHolder("play_01panel").GetChild("tips_out").SetActiveRecursively(false);
    }

    //销毁资源
    public override void Destroy()
    {
        base.Destroy();

        //反绑游戏过程中辅助技可用个数的监听
        DoodleLegion.Instance.EventUnregister<ItemInfo>(OnItemInfo);
        //反绑爆头视图的事件
        DoodleLegion.Instance.EventUnregister<HeadShotEvent>(OnHeadShotEvent);
        //反绑Npc警告视图的事件
        DoodleLegion.Instance.EventUnregister<NpcWarningEvent>(OnNpcWarningEvent);
        //反绑是否隐藏该视图的事件
        DoodleLegion.Instance.EventUnregister<HidePlayingEvent>(OnHidePlayingEvent);
        //反绑踢进足球门的事件
        DoodleLegion.Instance.EventUnregister<SoccerGoalEvent>(OnSoccerGoalEvent);
        //反绑踢出足球门外的事件
        DoodleLegion.Instance.EventUnregister<SoccerOutEvent>(OnSoccerOutEvent);

        // Removes the listener that Reset registered under the last targetKey.
        GameContext.Instance.UnregisterKvListener<int>(targetKey, OnTargetKey);
    }

    private void OnTargetKey(string key, int oldValue, int newValue, params object[] messages)
    {
        try
        {
            // NGUI colour markup draws the counter in red. For example targetDes "Kill", newValue
            // 2 and targetValue 5 give "Kill([ff0000]2/5[-])". An exception here, such as
            // targetLabel not yet set, is swallowed.
            targetLabel.text = string.Format("{0}([ff0000]{1}/{2}[-])", targetDes, newValue, targetValue);
        }
        catch (Exception)
        {
        }
    }

    private void OnItemInfo(ItemInfo itemInfo)
    {
        try
        {
            // Item IDs map to slots: item05 to skill01P, item04 to skill02P, item06 to skill03P.
            // OnClick uses the same slots for UnlimtCartSkill, ExplodeBulletSkill and
            // EagleEyeSkill. Any other ID is ignored.
            switch (itemInfo.ID)
            {
                case "item05":
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill01P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill01P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
                case "item04":
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill02P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill02P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
                case "item06":
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill03P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill03P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
                default:
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    private void OnHeadShotEvent(HeadShotEvent headShotEvent)
    {
        try
        {
            GameObject go = GetCompHolder("play_01panel").GetChild("headshot");
            //激活go
            go.SetActiveRecursively(true);

            Transform bg = go.transform.Find("bg");
            Transform label = go.transform.Find("label");

            //设置alpha为0
            bg.GetComponent<UIWidget>().alpha = 0;
            label.GetComponent<UIWidget>().alpha = 0;

            //初始化并激活动画
            TweenAlpha bgTween = bg.GetComponent<TweenAlpha>();
            // Both tweens restart from the beginning, so a new headshot replays the fade even if
            // the previous one is still running.
            bgTween.ResetToBeginning();
            bgTween.enabled = true;

            TweenAlpha labelTween = label.GetComponent<TweenAlpha>();
            labelTween.ResetToBeginning();
            labelTween.enabled = true;

            // Hides the popup once the label tween should be done. For example, a duration of 1
            // and a delay of 0.5 give a hide after 1.6 seconds.
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                // If the bg tween has been disabled by then, the popup is left active.
                if (bgTween.enabled)
                {
                    go.SetActiveRecursively(false);
                }
            }
            , labelTween.duration + labelTween.delay + 0.1f);
        }
        catch (Exception)
        {
        }
    }

    private void OnSoccerGoalEvent(SoccerGoalEvent soccerGoalEvent)
    {
        try
        {
            // Shows the goal tip for 1 second. Every event schedules its own hide, so an early
            // hide can cut short a later tip.
            GetCompHolder("play_01panel").GetChild("tips_goal").SetActiveRecursively(true);

            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                GetCompHolder("play_01panel").GetChild("tips_goal").SetActiveRecursively(false);
            }
            , 1f);
        }
        catch (Exception)
        {
        }
    }

    //足球踢出球门后在UI上显示的效果
    private void OnSoccerOutEvent(SoccerOutEvent soccerOutEvent)
    {
        try
        {
            // Same 1-second show and hide as the goal tip, using the out-of-bounds tip.
            GetCompHolder("play_01panel").GetChild("tips_out").SetActiveRecursively(true);

            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                GetCompHolder("play_01panel").GetChild("tips_out").SetActiveRecursively(false);
            }
            , 1f);
        }
        catch (Exception)
        {
        }
    }

    private void OnNpcWarningEvent(NpcWarningEvent npcWarningEvent)
    {
        try
        {
            GameObject go = GetCompHolder("play_01panel").GetChild("warning");
            TweenScale tweenScale = go.GetComponent<TweenScale>();
            
            // A repeat "under attack" warning is dropped while the warning is active and its scale
            // tween is still enabled, so that animation is not restarted.
            if (npcWarningEvent.content.Equals("Your are under attack!") && go.active && tweenScale.enabled)
                return;

            if (npcWarningEvent.show)
            {
                // Nerves animation
                GameManager.Instance.Nervous();

                //确定是NPC拿了什么东西
                go.transform.Find("content").GetComponent<UILabel>().text = npcWarningEvent.content;

                // The "under attack" text gets yellow labels and warningcion_01. Every other
                // content gets red labels and warningcion_02.
                go.transform.Find("label").GetComponent<UILabel>().color = "Your are under attack!".Equals(npcWarningEvent.content) ? Color.yellow : Color.red;
                go.transform.Find("content").GetComponent<UILabel>().color = "Your are under attack!".Equals(npcWarningEvent.content) ? Color.yellow : Color.red;
                go.transform.Find("icon").GetComponent<UISprite>().spriteName = "Your are under attack!".Equals(npcWarningEvent.content) ? "warningcion_01" : "warningcion_02";
                go.SetActiveRecursively(true);

                tweenScale.ResetToBeginning();
                tweenScale.enabled = true;
            }
            else
            {
                //用来重置缩放动画
                if (lastNpcWarningEvent == null || lastNpcWarningEvent.id.Equals(npcWarningEvent.id))
                {
                    // A hide closes the warning only if there was no earlier event or the earlier
                    // one had the same id. This keeps one event's hide from closing a warning
                    // raised by a different event.
                    go.SetActiveRecursively(false);
                }
            }
            
            //设置上一个事件
            lastNpcWarningEvent = npcWarningEvent;
        }
        catch (Exception)
        {
        }
    }

    private void OnHidePlayingEvent(HidePlayingEvent hidePlayingEvent)
    {
        try
        {
            // Deactivates the whole play panel and its children.
            GetCompHolder("play_01panel").go.SetActiveRecursively(false);
        }
        catch (Exception)
        {
        }
    }

    //点击事件
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "playing_rotateview":
                if (GameManager.Instance.wanted != null)
                {
                    GameManager.Instance.wanted.Hide();
                }
                break;
            case "play_01_slowmotion01p":
                GameManager.Instance.playerController.UseSkill<HoldBreathSkill>();
                break;
            case "play_01_change01":
                // Reload is only requested when the gun is not already full.
                if (!GameManager.Instance.playerController.gun.IsFull())
                {
                    GameManager.Instance.playerController.ChangeState(PlayerState.Reload);
                }
                break;
            case "play_01_skilbtn01":
                // All three skill buttons share one object name, so the parent slot name decides
                // which skill is used.
                switch (go.transform.parent.name)
                {
                    case "play_01_skill01P":
                        GameManager.Instance.playerController.UseSkill<UnlimtCartSkill>();
                        break;
                    case "play_01_skill02P":
                        GameManager.Instance.playerController.UseSkill<ExplodeBulletSkill>();
                        break;
                    case "play_01_skill03P":
                        GameManager.Instance.playerController.UseSkill<EagleEyeSkill>();
                        break;
                    default:
                        break;
                }
                break;
            case "play_01_pause01":
            case "play_01_pause01p":
                // Both pause buttons call UILast, which resolves to PauseState through LastState
                // below.
                DoodleLegion.Instance.UILast();
                break;
            default:
                break;
        }
        // Runs after the switch, so every click is logged with the object's name, including clicks
        // that matched no case.
        FlurryLogger.Instance.btn_Play(go.name);
    }

    //滑动事件
    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {
            case "playing_rotateview":
                Drag(delta);
                break;
            default:
                break;
        }
    }

    public void Drag(Vector2 delta)
    {
        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Hide();
        }
        
        // Dividing by screen DPI makes the same physical swipe rotate the view by the same amount
        // on any density. For example, a delta of (40,0) becomes (2.5,0) at 320 dpi and (5,0) at
        // 160 dpi.
        Vector2 dOffset = delta * 20 / ScreenHelper.GetDpi();
        GameManager.Instance.playerController.RotateView(dOffset);
    }

    //长按事件
    public override void OnPress(GameObject go, bool pressed)
    {
        switch (go.name)
        {
            case "play_01_firebtn01":
                if (pressed)
                {
                    // Pressing the fire button always requests the Fire state.
                    GameManager.Instance.playerController.ChangeState(PlayerState.Fire);
                }
                else
                {
                    // On release, only a gun that is not a SniperRifle leaves Fire through
                    // LastState. With a SniperRifle, or when not in Fire, the queued state changes
                    // are cleared instead.
                    if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Fire && GameManager.Instance.playerController.gun is SniperRifle == false)
                    {
                        GameManager.Instance.playerController.LastState();
                    }
                    else
                    {
                        GameManager.Instance.playerController.fsmMachine.waitForChangeStates.Clear();
                    }
                }
                break;
            default:
                break;
        }
    }

    //悬停事件
    public override void OnHover(GameObject go, bool isOver)
    {
        switch (go.name)
        {
            case "play_01_firebtn01":
                if (isOver)
                {
                    // When the pointer moves over the button, the player leaves Fire whatever the
                    // gun type. Otherwise queued changes are cleared. Hover-exit does nothing.
                    if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Fire)
                    {
                        GameManager.Instance.playerController.LastState();
                    }
                    else
                    {
                        GameManager.Instance.playerController.fsmMachine.waitForChangeStates.Clear();
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 获取或设置返回状态
    /// </summary>
    public override IUIState LastState { get { return SingletonScript<NGUIManager>.Instance.GetState(typeof(PauseState).Name); } set { base.LastState = value; } }

    //不使用黑屏进入，按Pop，直接瞬间显示
    public override bool IsBlackIn() { return false; }

    public override void OnShowAds()
    {
        // Only logs. No ads are shown for the playing state.
        Debug.Log("+++ PlayingState.OnShowAds()");
    }

    public override void OnHideAds()
    {
        Debug.Log("+++ PlayingState.OnHideAds()");

        // Besides logging, hides the video icon.
        Adunion4Unity.Instance.HiddenVideoIcon();
    }
}
