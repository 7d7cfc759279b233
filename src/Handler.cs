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
	/// Calls action after delay seconds of game time (Time.timeScale applies), or of real time when realTime is set.
	/// </summary>
	public void HandleDelay(Action action, float delay, bool realTime = false)
	{
		StartCoroutine(Delay(action, delay, realTime));
	}

	private IEnumerator Delay(Action action, float delay, bool realTime)
	{
		if (realTime)
		{
			yield return new WaitForRealSeconds(delay);
		}
		else
		{
			yield return new WaitForSeconds(delay);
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
