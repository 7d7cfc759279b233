/*
 * Runs the full-screen loading panel as a UI state. Init registers its one panel holder, and each
 * push or pop in shows the panel, calls Reset and then hides the platform's banner, exit and
 * feature ads. Reset hides the black top and bottom bars, puts both ring widgets back at their
 * start, and creates the download directory if it is missing. Push and pop out wait a second
 * before hiding the panel.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Net;
using jalriNor.Sound;
using jalriNor.UI;
using jalriNor.Unity;

public class LoadingState : AbsSniperPanelState
{
    public LoadingState()
        : base()
    { }

    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("loadingpanel", new Vector2(0.5f, 0.5f), Vector2.one));
    }
    public override void OnClick(GameObject go)
    {
    }
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);

        SingletonScript<BlackUIMask>.Instance.HideBlackTopBottom();

		// The ring sprite's fill and the second ring's horizontal anchor offset both return to
		// zero on every show, so values left from an earlier visit do not carry over.
		GetCompHolder("loadingpanel").GetComponent<UISprite>("loading_loadingring_01").fillAmount = 0;
        GetCompHolder("loadingpanel").GetComponent<UIAnchor>("loading_loadingring_02").relativeOffset.x = 0;

        // This is checked on every reset, not once; Directory.CreateDirectory also creates any
        // missing parent folders.
        if (!System.IO.Directory.Exists(DownloadManager.DIR))
        {
            System.IO.Directory.CreateDirectory(DownloadManager.DIR);
        }
    }
    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {
        // show
        Active(true);
        // reset
        Reset(messages);
        // ad
        OnShowAds();

        yield break;
    }
    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        // delay
        // The loading panel stays up one second after a push or pop out, so the next screen is not
        // revealed at once.
        yield return new WaitForSeconds(1f);

        // hide
        Active(false);

        yield break;
    }
    public override IEnumerator PopIn(IUIState state, params object[] messages)
    {
        // show
        Active(true);
        // reset
        Reset(messages);
		// ad
        OnShowAds();
        yield break;
    }
    public override IEnumerator PopOut(IUIState state, params object[] messages)
    {
        // delay
        yield return new WaitForSeconds(1f);

        // hide
        Active(false);
        yield break;
    }
    /// <summary>
    /// Loading ignores the ad hook's name: all three platform ad views are hidden while the loading
    /// panel is up.
    /// </summary>
    public override void OnShowAds()
    {
        DoodlePlatform.HideAds();
        DoodlePlatform.HideExitAds();
        DoodlePlatform.HideFeatureview();
    }
    public override void OnHideAds()
    {
    }
    public override IUIState LastState
    {
        // Always reads null whatever was assigned, so this state reports no previous state; the
        // setter still stores the value in the base.
        get
        {
            return null;
        }
        set
        {
            base.LastState = value;
        }
    }
}
