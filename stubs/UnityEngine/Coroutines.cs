// Stands in for the Unity engine: coroutines and the things a coroutine may yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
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

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		float resumeTime;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		bool Ready()
		{
			if (Time.frameCount <= yieldFrame)
				return false;
			if (waitFor is WaitForSeconds)
				return Time.time >= resumeTime;
			if (waitFor is WWW)
				return ((WWW)waitFor).isDone;
			// Any other yielded value, including a Coroutine, resumes on the next frame; Unity
			// instead waits for a yielded Coroutine to finish.
			return true;
		}

		// Runs the routine until its next wait. first: the immediate step of StartCoroutine.
		internal void Step(bool first)
		{
			if (done)
				return;
			if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
			{
				done = true;
				return;
			}
			if (!first && !Ready())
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
				if (y is WaitForSeconds)
					resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
