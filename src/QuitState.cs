/*
 * Shows the quit confirmation dialog and handles its buttons. Active lays the panel out according
 * to whether a small full-screen ad is ready, and hides the exit ads when the dialog is
 * deactivated. Yes quits the application; no, close and more-games go back through UILast, and
 * more-games also opens the platform's more-games page. LastState always resolves to the
 * registered MainState, whatever value was set.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Cs.UI;
using jalriNor.Unity;
using Prime31;
using jalriNor.Cs;

public class QuitState : AbsSniperDialogState
{
	public override void Init () {
		AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder("quitpanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Active (bool active)
	{
		base.Active (active);

		// Hiding on deactivation pairs with ShowExitAds below, so the ad does not stay up after
		// the dialog.
		if (!active)
        {
            DoodlePlatform.HideExitAds();
		} 
		else
        {
			// With an ad ready, the more-games button shows and the buttons move low to make room
			// for it; without one, the button is hidden and the buttons sit mid-screen.
			if (DoodlePlatform.IsFullScreenSmallIsReady())
			{
                DoodlePlatform.ShowExitAds();

				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelmoregames").gameObject.SetActive (true);
				// Each activation sets every anchor offset it uses: 0.08 for the three buttons and
				// 0.9 for quit_quit01 here, against 0.4 and 0.6 in the else branch, so no layout
				// carries over from an earlier activation.
				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelmoregames").relativeOffset.y = 0.08f;
				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelno").relativeOffset.y = 0.08f;
				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelyes").relativeOffset.y = 0.08f;
                GetCompHolder("quitpanel").GetComponent<UIAnchor>("quit_quit01").relativeOffset.y = 0.9f;
			} 
			else 
			{
				GetCompHolder ("quitpanel").GetComponent<UIAnchor> ("quit_panelmoregames").gameObject.SetActive (false);

				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelno").relativeOffset.y = 0.4f;
				GetCompHolder("quitpanel").GetComponent<UIAnchor> ("quit_panelyes").relativeOffset.y = 0.4f;
                GetCompHolder("quitpanel").GetComponent<UIAnchor>("quit_quit01").relativeOffset.y = 0.6f;
			}
		}
	}

	public override void OnClick (GameObject go)
	{
        base.OnClick (go);

		switch (go.name)
		{
		case "quit_yes01":
            Application.Quit();
			break;
		case "quit_no01":
			Legion.DoodleLegion.Instance.UILast ();
			break;
		case "quit_moregames01":
			// The dialog is closed first and the more-games page opened after.
			Legion.DoodleLegion.Instance.UILast ();
            DoodlePlatform.MoreGames();
			break;
        case "quit_close":
			Legion.DoodleLegion.Instance.UILast ();
			break;
		}
	}

	public override jalriNor.UI.IUIState LastState{
		get{
			// Looks MainState up by its type name instead of using the stored value, so backing
			// out always lands on the main state.
			return NGUIManager.Instance.GetState (typeof(MainState).Name);
		}
		set{
			base.LastState = value;
		}
	}
}
