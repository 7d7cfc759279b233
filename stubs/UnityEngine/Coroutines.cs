// Stands in for the Unity engine: coroutines and the things a coroutine may yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		float resumeTime;
		int yieldFrame;
		bool yieldedAtEnd;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame)
				return endOfFrame && (Time.frameCount > yieldFrame || !yieldedAtEnd);
			if (endOfFrame || Time.frameCount <= yieldFrame)
				return false;
			if (waitFor is WaitForSeconds)
				return Time.time >= resumeTime;
			if (waitFor is Coroutine)
				return ((Coroutine)waitFor).done;
			if (waitFor is AsyncOperation)
				return ((AsyncOperation)waitFor).isDone;
			if (waitFor is WWW)
				return ((WWW)waitFor).isDone;
			return true;
		}

		// Runs the routine until its next wait. first: the immediate step of StartCoroutine.
		internal void Step(bool first, bool endOfFrame)
		{
			if (done)
				return;
			if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
			{
				done = true;
				return;
			}
			if (!first && !Ready(endOfFrame))
				return;
			while (true)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (done || Object.IsNull(owner))
				{
					done = true;
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waitFor = y;
				yieldFrame = Time.frameCount;
				yieldedAtEnd = endOfFrame;
				if (y is WaitForSeconds)
					resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
