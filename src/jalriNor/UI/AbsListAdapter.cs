using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI
{
	/// <summary>
	/// Draws one row view per item under rootTrans. The rows are clones of the template row, the object named
	/// typeof(T).Name somewhere under the adapter, and are named typeof(T).Name + index, e.g. DailyRewardInfo000. A clone
	/// keeps the button listeners that the holder gave the template.
	/// </summary>
	public abstract class AbsListAdapter<T> : MonoBehaviour
	{
		public List<T> Items = new List<T>();

		public Transform rootTrans;

		private GameObject template;

		public virtual void Reset()
		{
			if (template == null)
			{
				Transform t = FindDeep(transform, typeof(T).Name);
				template = t.gameObject;
				if (rootTrans == null)
				{
					rootTrans = t.parent;
				}
			}
			template.SetActive(false);

			int count = Items == null ? 0 : Items.Count;
			for (int i = 0; i < count; i++)
			{
				string name = typeof(T).Name + i.ToString("000");
				Transform view = rootTrans.Find(name);
				if (view == null)
				{
					GameObject go = Object.Instantiate(template) as GameObject;
					go.name = name;
					go.transform.parent = rootTrans;
					view = go.transform;
				}
				view.gameObject.SetActive(true);
				ResetView(i, view.gameObject);
			}
			// Rows left over from a longer list are hidden.
			for (int i = count; ; i++)
			{
				Transform view = rootTrans.Find(typeof(T).Name + i.ToString("000"));
				if (view == null)
				{
					break;
				}
				view.gameObject.SetActive(false);
			}
		}

		public abstract void ResetView(int index, GameObject view);

		public T GetItem(int index)
		{
			return Items[index];
		}

		public TC GetChild<TC>(GameObject view, string path) where TC : Component
		{
			Transform child = view.transform.Find(path);
			return child == null ? null : child.GetComponent<TC>();
		}

		private static Transform FindDeep(Transform t, string name)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.name == name)
				{
					return child;
				}
				Transform found = FindDeep(child, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
