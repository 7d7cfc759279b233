/*
 * Runs the pause screen that sits on top of play. Reset freezes game time, posts the Pause sound
 * event, copies the current mission's name and description into the panel, and shows the wanted
 * object. The resume button goes back through UILast, which this class points at PlayingState. The
 * two quit buttons first set time back to normal speed, then push LoadingState and start an async
 * load of the main scene. The scene parameter they pass chooses whether the main scene opens on
 * the menu, the sub menu or the lobby.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using jalriNor.Unity.Performance;
using jalriNor.Unity.Tween;


/// <summary>
/// 游戏暂停状态
/// </summary>
public class PauseState : AbsSniperPanelState
{
	public override void Init()
	{
        // Reset and its label lookups find this holder by the same "pausepanel" name, so both
        // places must change together.
        AddCompHolder(new NGUICompHolder("pausepanel", new Vector2(0.5f, 0.5f), Vector2.one));
    }

	/// <summary>
	/// 重置
	/// </summary>
	/// <param name="messages"></param>
	public override void Reset(params object[] messages)
	{
        base.Reset(messages);

        //暂停游戏
        Time.timeScale = 0.0f;

        // PlayingState.Reset posts Continue, so these two events bracket each pause.
        DoodleLegion.Instance.EventPost(SoundOperator.OperatorType.Pause);

        PlayingSceneParam param = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);
        // With no mission info the title and description labels keep whatever text they last held.
        if (param.missionInfo != null)
        {
            GetCompHolder("pausepanel").GetComponent<UILabel>("pause_detail/pause_panelpause/pause_mission_title").text = param.missionInfo.name;
            GetCompHolder("pausepanel").GetComponent<UILabel>("pause_detail/pause_panelpause/pause_missoninfo").text = param.missionInfo.description;
        }

        // PlayingState hides the wanted object again in Reset, on rotate-view clicks and on drags.
        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Show();
        }
    }
	
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "pause_startbutton":
                // Resumes play: LastState below resolves to PlayingState, whose Reset sets the
                // time scale back to 1.
                DoodleLegion.Instance.UILast();
                break;
			case "pause_btn02c":
		        // Reset froze time at 0 and nothing else on this path restores it, so the loading
		        // screen and scene load would otherwise run frozen.
		        Time.timeScale = 1.0f;
				//由于是单位变回去，此处的下达是为了可以重置单位计时器，并非真正的开始游戏
	            DoodleLegion.Instance.UINext<LoadingState>();
	            {
	                PlayingSceneParam param = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>(Global.Playing);
	                MainSceneParam mainSceneParam = new MainSceneParam();
	                // Mission group 1000, or no mission info, returns to the main menu. Any other group
	                // goes to the sub menu and carries the mission along.
	                if (param.missionInfo == null || param.missionInfo.mission_group == 1000)
	                {
	                    mainSceneParam.nextState = (int)SceneStates.Menu;
	                }
	                else
	                {
	                    mainSceneParam.nextState = (int)SceneStates.SubMenu;
	                    mainSceneParam.missionInfo = param.missionInfo;
	                }
	                DoodleLegion.Instance.SceneLoadAsync(Global.Main, Global.Loading, mainSceneParam);
	                // The lock flag is set only after the load request has been issued.
	                SingletonScript<NGUIManager>.Instance.IsLocked = true;
	            }
				break;
            case "pause_btn03c":
		        Time.timeScale = 1.0f;
				//由于是单位变回去，此处的下达是为了可以重置单位计时器，并非真正的开始游戏
				DoodleLegion.Instance.UINext<LoadingState>();
				{
					MainSceneParam mainSceneParam = new MainSceneParam();
					// The lobby route always carries no mission info, whatever mission was being
					// played.
					mainSceneParam.nextState = (int)SceneStates.Lobby;
					DoodleLegion.Instance.SceneLoadAsync(Global.Main, Global.Loading, mainSceneParam);
					SingletonScript<NGUIManager>.Instance.IsLocked = true;
				}
				break;
            default:
                break;
        }
    }

    /// <summary>
    /// 获取或设置返回状态
    /// </summary>
    public override IUIState LastState { get { return SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name); } set { base.LastState = value; } }
    /// <summary>
    /// Returns false, as PlayingState does, so moving between pause and play skips the black-in.
    /// </summary>
    public override bool IsBlackIn() { return false; }

    /// <summary>
    /// Shows a full-screen ad and a feature view anchored bottom-left while paused.
    /// </summary>
    public override void OnShowAds()
    {
        //流氓广告
        Adunion4Unity.Instance.ShowFullScreenAd("11");

        //平安广告
        DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM_LEFT);
    }

    /// <summary>
    /// Hides the feature view and cancels the pending pause ad.
    /// </summary>
    public override void OnHideAds()
    {
        //平安广告
        DoodlePlatform.HideFeatureview();
        
        AdVedioCallBack.Instance.CancelPauseAd();
    } 
}
