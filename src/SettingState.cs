/*
 * Runs the settings dialog with four switches for music, sound, blood and notifications, plus
 * credits and close buttons. A click flips the matching GameContext flag, and key-value listeners
 * registered in Init call Reset when those keys change; Reset redraws all four switches from the
 * stored values. Destroy unregisters the same listeners. Reset shows a feature view at the bottom,
 * and it is hidden before the dialog is pushed or popped out.
 */
using jalriNor.UI;
using UnityEngine;
using System.Collections;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Legion.Router;
using jalriNor.Unity;
using jalriNor.Cs;

public class SettingState : AbsSniperDialogState
{
    public SettingState()
        : base()
    {
    }

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("setting_01panel", new Vector2(0.5f, 0.5f), Vector2.one));

		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_music", OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_sound", OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_blood", OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_notify", OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("setting_sensitivity", OnProgress);
	}

	public override void Destroy()
	{
		base.Destroy ();

		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_music", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_sound", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_blood", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_notify", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("setting_sensitivity", OnProgress);
	}

	/// <summary>
	/// Both handlers ignore the key and values and redraw everything through Reset with no
	/// messages.
	/// </summary>
	private void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
	{
		Reset ();
	}

	private void OnProgress(string key, int oldValue, int newValue, params object[] messages)
	{
		Reset ();
	}

	public override void Reset(params object[] messages)
	{
		base.Reset (messages);

		NGUICompHolder panel = GetCompHolder("setting_01panel");

		SetToggle (panel.GetComponent<UISwitcher>("_UI/SwitchMusic"), Singleton<GameContext>.Instance.setting_music);
		SetToggle (panel.GetComponent<UISwitcher>("_UI/SwitchSound"), Singleton<GameContext>.Instance.setting_sound);
		SetToggle (panel.GetComponent<UISwitcher>("_UI/SwitchBlood"), Singleton<GameContext>.Instance.setting_blood);
		SetToggle (panel.GetComponent<UISwitcher>("_UI/SwitchNotify"), Singleton<GameContext>.Instance.setting_notify);

		DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM);
	}

	/// <summary>
	/// Switch state 0 stands for on and -1 for off.
	/// </summary>
	private void SetToggle(UISwitcher uiSwitcher, bool toggle)
	{
		if(toggle)
		{
			uiSwitcher.Switch(0);
		}
		else
		{
			uiSwitcher.Switch(-1);
		}
	}

    public override void OnClick (GameObject go)
    {
        base.OnClick (go);

        switch (go.name)
        {
            // Three object names count as a switch click; the parent panel name picks the setting,
            // 01 music, 02 sound, 03 blood, 04 notify, and any other parent changes nothing.
            case "setting_01_onoffbtn1":
            case "setting_01_ononbtn1":
            case "setting_01_frameLT01":
				
			switch(go.transform.parent.name)
			{
			case "setting_01_ltpanel01":
				Singleton<GameContext>.Instance.setting_music = !Singleton<GameContext>.Instance.setting_music;
				break;
			case "setting_01_ltpanel02":
				Singleton<GameContext>.Instance.setting_sound = !Singleton<GameContext>.Instance.setting_sound;
				break;
			case "setting_01_ltpanel03":
				Singleton<GameContext>.Instance.setting_blood = !Singleton<GameContext>.Instance.setting_blood;
				break;
			case "setting_01_ltpanel04":
				Singleton<GameContext>.Instance.setting_notify = !Singleton<GameContext>.Instance.setting_notify;
				break;
			}
				
			break;
			
            case "setting_01_close":
                Singleton<DoodleLegion>.Instance.UILast();
                break;
            case "setting_01_btncredits":
				// Settings is not closed before credits opens.
				Singleton<DoodleLegion>.Instance.UINext<CreditsState>();
				break;
        }
    }

	public override IEnumerator PopOut(IUIState state, params object [] messages)
	{
		// The feature view is hidden before the base transition starts, not after it finishes;
		// PushOut below does the same.
		DoodlePlatform.HideFeatureview();

		var coroutine = base.PopOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
	}

	public override IEnumerator PushOut(IUIState state, params object [] messages)
	{
		DoodlePlatform.HideFeatureview();
		
		var coroutine = base.PushOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
	}
}
