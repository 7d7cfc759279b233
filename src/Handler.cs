using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Unity;

/// <summary>
/// Runs actions every frame, delayed actions and coroutines for objects that are not MonoBehaviours.
/// </summary>
public class Handler : SingletonScript<Handler>
{
	private List<Action> updateActions = new List<Action>();

	public void AddUpdateAction(Action action)
	{
		updateActions.Add(action);
	}

	public void RemoveUpdateAction(Action action)
	{
		updateActions.Remove(action);
	}

	/// <summary>
	/// Calls action after delay seconds of real time, so that it also comes while time is stopped (LoseState stops
	/// time half a second before its delayed unlock); with gameTime, after delay seconds of game time, which
	/// Time.timeScale slows or stops.
	/// </summary>
	public void HandleDelay(Action action, float delay, bool gameTime = false)
	{
		StartCoroutine(Delay(action, delay, gameTime));
	}

	private IEnumerator Delay(Action action, float delay, bool gameTime)
	{
		if (gameTime)
		{
			yield return new WaitForSeconds(delay);
		}
		else
		{
			yield return new WaitForRealSeconds(delay);
		}
		action();
	}

	void Update()
	{
		// A copy, so an action may add or remove actions.
		foreach (Action action in updateActions.ToArray())
		{
			action();
		}
	}
}
