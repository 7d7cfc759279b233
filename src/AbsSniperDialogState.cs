/*
 * Base for dialog states: it keeps the base class's pop-out and push-out transitions and adds a
 * click sound, while reset, drag, press and hover do nothing unless a subclass overrides them.
 */
using System.Collections;
using jalriNor.Legion.UI;
using jalriNor.Excel;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;
using jalriNor.Async;
using jalriNor.Platform.Report;
using jalriNor.Platform.Pay;
using UnityEngine;

public abstract class AbsSniperDialogState : AbsNGUIDialogState
{
	protected AbsSniperDialogState()
	{
		
	}
	
	public override void Reset (params object[] messages)
	{
		
	}
	
	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		// Each value the base coroutine yields is passed on unchanged, so whoever runs this
		// coroutine waits exactly as it would on the base transition.
		IEnumerator coroutine = base.PopOut(state, messages);
		while(coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
	}
	
	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		IEnumerator coroutine = base.PushOut(state, messages);
		while(coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
	}
	
	public override void OnClick (GameObject go)
	{
		// The start-mission button plays the "load" effect; any other clicked object, whatever its
		// name, plays "button".
		switch(go.name)
		{
		case "mission_startbutton":
			SingletonScript<SoundManager>.Instance.PlayEffect("load", false);
			break;
		default:
			SingletonScript<SoundManager>.Instance.PlayEffect("button", false);
			break;
		}
	}
	
	public override void OnDrag(GameObject go, Vector2 delta)
	{
		
	}
	
	public override void OnPress(GameObject go, bool pressed)
	{
		
	}
	
	public override void OnHover(GameObject go, bool isOver)
	{
		
	}
}
