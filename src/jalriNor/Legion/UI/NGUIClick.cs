using System;
using UnityEngine;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// Put on a button: passes its OnClick/OnDrag/OnPress/OnHover messages to the listeners, unless input is locked
	/// or the button's state is not the current one (a dialog covers the panel under it).
	/// </summary>
	public class NGUIClick : MonoBehaviour
	{
		public object obj;

		public Action<GameObject> onOriginClick;
		public Action<GameObject, Vector2> onDrag;
		public Action<GameObject, bool> onPress;
		public Action<GameObject, bool> onHover;
		internal AbsNGUIState state;

		public void ClearListener()
		{
			onOriginClick = null;
			onDrag = null;
			onPress = null;
			onHover = null;
		}

		private bool Open()
		{
			return !NGUIManager.Instance.IsInputLocked && (state == null || NGUIManager.Instance.CurrentState == state);
		}

		void OnClick()
		{
			if (onOriginClick != null && Open())
			{
				onOriginClick(gameObject);
			}
		}

		void OnDrag(Vector2 delta)
		{
			if (onDrag != null && Open())
			{
				onDrag(gameObject, delta);
			}
		}

		void OnPress(bool pressed)
		{
			if (onPress != null && Open())
			{
				onPress(gameObject, pressed);
			}
		}

		void OnHover(bool isOver)
		{
			if (onHover != null && Open())
			{
				onHover(gameObject, isOver);
			}
		}
	}
}
