using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.UI;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// A state made of holders (prefab instances under the UI root). The base transitions show the state and
	/// reset it on the way in, and hide it on the way out.
	/// </summary>
	public abstract class AbsNGUIState : IUIState
	{
		private List<NGUICompHolder> holders = new List<NGUICompHolder>();
		private IUIState lastState;

		public string Key()
		{
			return GetType().Name;
		}

		public virtual IUIState LastState
		{
			get { return lastState; }
			set { lastState = value; }
		}

		public virtual void Init()
		{
		}

		public virtual void Reset(params object[] messages)
		{
		}

		public virtual void Active(bool active)
		{
			foreach (NGUICompHolder holder in holders)
			{
				holder.Active(active);
			}
		}

		public virtual void Destroy()
		{
			foreach (NGUICompHolder holder in holders)
			{
				holder.Destroy();
			}
			holders.Clear();
		}

		public virtual IEnumerator PushIn(IUIState state, params object[] messages)
		{
			Active(true);
			Reset(messages);
			yield break;
		}

		public virtual IEnumerator PushOut(IUIState state, params object[] messages)
		{
			Active(false);
			yield break;
		}

		public virtual IEnumerator PopIn(IUIState state, params object[] messages)
		{
			return PushIn(state, messages);
		}

		public virtual IEnumerator PopOut(IUIState state, params object[] messages)
		{
			Active(false);
			yield break;
		}

		public virtual void OnClick(GameObject go)
		{
		}

		public virtual void OnDrag(GameObject go, Vector2 delta)
		{
		}

		public virtual void OnPress(GameObject go, bool pressed)
		{
		}

		public virtual void OnHover(GameObject go, bool isOver)
		{
		}

		/// <summary>
		/// Adds the holder to the state and initialises it, which wires its buttons to the holder and this state.
		/// </summary>
		public void AddCompHolder(NGUICompHolder holder)
		{
			holder.state = this;
			holders.Add(holder);
			holder.Init();
		}

		public NGUICompHolder GetCompHolder(string prefabName)
		{
			return holders.Find(h => h.prefabName == prefabName);
		}
	}
}
