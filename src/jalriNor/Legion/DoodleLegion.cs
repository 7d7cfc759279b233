using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.UI;

namespace jalriNor.Legion
{
	/// <summary>
	/// The router and event bus. UINext/UILast switch the current state at once and queue the transition
	/// coroutines, which run one after another on the Handler.
	/// </summary>
	public class DoodleLegion : Singleton<DoodleLegion>
	{
		private Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();
		private Queue<IEnumerator> transitions = new Queue<IEnumerator>();
		private bool running;

		/// <summary>True while a transition runs; input is dropped meanwhile.</summary>
		public bool IsBusy
		{
			get { return running; }
		}

		public void UINext<T>(params object[] messages) where T : IUIState
		{
			NGUIManager manager = NGUIManager.Instance;
			IUIState current = manager.CurrentState;
			IUIState next = manager.GetState(typeof(T).Name);
			if (next != current)
			{
				next.LastState = current;
			}
			manager.CurrentState = next;
			Run(Transition(current, next, true, messages));
		}

		public void UILast()
		{
			NGUIManager manager = NGUIManager.Instance;
			IUIState current = manager.CurrentState;
			IUIState last = current == null ? null : current.LastState;
			if (last == null)
			{
				return;
			}
			manager.CurrentState = last;
			Run(Transition(current, last, false, new object[0]));
		}

		public IUIState UICurrent()
		{
			return NGUIManager.Instance.CurrentState;
		}

		private IEnumerator Transition(IUIState from, IUIState to, bool push, object[] messages)
		{
			if (from != null)
			{
				yield return push ? from.PushOut(to) : from.PopOut(to);
			}
			yield return push ? to.PushIn(from, messages) : to.PopIn(from, messages);
		}

		internal void Run(IEnumerator transition)
		{
			transitions.Enqueue(transition);
			if (!running)
			{
				running = true;
				Handler.Instance.StartCoroutine(RunAll());
			}
		}

		private IEnumerator RunAll()
		{
			while (transitions.Count > 0)
			{
				yield return transitions.Dequeue();
			}
			running = false;
		}

		public void EventRegister<T>(Action<T> handler)
		{
			Delegate d;
			handlers.TryGetValue(typeof(T), out d);
			handlers[typeof(T)] = Delegate.Combine(d, handler);
		}

		public void EventUnregister<T>(Action<T> handler)
		{
			Delegate d;
			if (handlers.TryGetValue(typeof(T), out d))
			{
				handlers[typeof(T)] = Delegate.Remove(d, handler);
			}
		}

		public void EventPost<T>(T message)
		{
			Delegate d;
			if (handlers.TryGetValue(typeof(T), out d) && d != null)
			{
				((Action<T>)d)(message);
			}
		}

		/// <summary>
		/// Keeps param for the scene (Global.GetSceneParam) and loads the scene on the next frame, after the
		/// caller has locked input; Global opens the scene's state when it has loaded. No loading scene is
		/// shown: the caller shows LoadingState.
		/// </summary>
		public void SceneLoadAsync(string scene, string loadingScene, object param)
		{
			Global.Instance.SetSceneParam(scene, param);
			Handler.Instance.StartCoroutine(LoadLevel(scene));
		}

		private IEnumerator LoadLevel(string scene)
		{
			yield return null;
			Application.LoadLevelAsync(scene);
		}

		public void SetTimeScale(float scale)
		{
			Time.timeScale = scale;
		}
	}
}
