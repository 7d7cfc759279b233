using System;
using UnityEngine;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// Put on a button: passes its OnClick/OnDrag/OnPress/OnHover messages to the listeners, unless input is locked.
	/// </summary>
	public class NGUIClick : MonoBehaviour
	{
		public object obj;

		public Action<GameObject> onOriginClick;
		public Action<GameObject, Vector2> onDrag;
		public Action<GameObject, bool> onPress;
		public Action<GameObject, bool> onHover;

		public void ClearListener()
		{
			onOriginClick = null;
			onDrag = null;
			onPress = null;
			onHover = null;
		}

		void OnClick()
		{
			if (onOriginClick != null && !NGUIManager.Instance.IsInputLocked)
			{
				onOriginClick(gameObject);
			}
		}

		void OnDrag(Vector2 delta)
		{
			if (onDrag != null && !NGUIManager.Instance.IsInputLocked)
			{
				onDrag(gameObject, delta);
			}
		}

		void OnPress(bool pressed)
		{
			if (onPress != null && !NGUIManager.Instance.IsInputLocked)
			{
				onPress(gameObject, pressed);
			}
		}

		void OnHover(bool isOver)
		{
			if (onHover != null && !NGUIManager.Instance.IsInputLocked)
			{
				onHover(gameObject, isOver);
			}
		}
	}
}
