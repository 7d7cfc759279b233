using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// The player's state machine. A state runs its coroutine; a changed state waits until that coroutine ends,
	/// an interrupting one stops it at the next Update.
	/// </summary>
	public class FsmMachine
	{
		public PlayerState CurrentEnum;
		public PlayerState LastEnum;
		public List<PlayerState> waitForChangeStates = new List<PlayerState>();
		public List<PlayerState> waitForInterruptStates = new List<PlayerState>();

		private readonly MonoBehaviour owner;
		private readonly Func<PlayerState, IEnumerator> stateC;
		private Coroutine running;

		public FsmMachine(MonoBehaviour owner, Func<PlayerState, IEnumerator> stateC)
		{
			this.owner = owner;
			this.stateC = stateC;
		}

		/// <summary>True while the current state's coroutine runs.</summary>
		public bool IsRunning { get; private set; }

		public void ChangeState(PlayerState state)
		{
			waitForChangeStates.Add(state);
		}

		public void InterruptState(PlayerState state)
		{
			waitForInterruptStates.Add(state);
		}

		public void Update()
		{
			if (waitForInterruptStates.Count > 0)
			{
				PlayerState state = waitForInterruptStates[0];
				waitForInterruptStates.Clear();
				waitForChangeStates.Clear();
				owner.StopCoroutine(running);
				Enter(state);
			}
			else if (!IsRunning && waitForChangeStates.Count > 0)
			{
				PlayerState state = waitForChangeStates[0];
				waitForChangeStates.RemoveAt(0);
				Enter(state);
			}
		}

		private void Enter(PlayerState state)
		{
			LastEnum = CurrentEnum;
			CurrentEnum = state;
			IsRunning = true;
			running = owner.StartCoroutine(Run(stateC(state)));
		}

		private IEnumerator Run(IEnumerator stateCoroutine)
		{
			yield return stateCoroutine;
			IsRunning = false;
		}
	}
}
