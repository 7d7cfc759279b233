using System.Collections.Generic;
using UnityEngine;
using jalriNor.Legion.Routers.Common;

namespace jalriNor.Sniper.Core
{
	/// <summary>A pool of copies of one prefab: Get takes a free copy (or makes one), Release gives it back.</summary>
	public class GameObjectRecycle
	{
		public class GoRecycleItem
		{
			public GameObject go;
			internal GameObjectRecycle recycle;

			/// <summary>Hides the copy and puts it back in its pool.</summary>
			public void Release()
			{
				if (go != null)
				{
					go.SetActive(false);
					go.transform.parent = recycle.keeper;
					recycle.free.Push(this);
				}
			}
		}

		private readonly string path;
		private readonly Transform keeper;
		private readonly Stack<GoRecycleItem> free = new Stack<GoRecycleItem>();

		/// <summary>path: the prefab; keeper: where released copies wait.</summary>
		public GameObjectRecycle(string path, Transform keeper)
		{
			this.path = path;
			this.keeper = keeper;
		}

		/// <summary>A copy of the prefab, or null when there is no such prefab.</summary>
		public GoRecycleItem Get()
		{
			while (free.Count > 0)
			{
				GoRecycleItem item = free.Pop();
				// A copy left under an object of a scene that was unloaded is gone.
				if (item.go != null)
				{
					return item;
				}
			}
			GameObject go = ResourcesProvider.Instantiate<GameObject>(path);
			if (go == null)
			{
				return null;
			}
			GoRecycleItem made = new GoRecycleItem();
			made.go = go;
			made.recycle = this;
			return made;
		}
	}
}
