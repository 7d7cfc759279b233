using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

namespace jalriNor.Sniper.Core
{
	/// <summary>The effects (prefabs under Effect/), pooled by name.</summary>
	public class EffectManager : SingletonScript<EffectManager>
	{
		public const string DIR_EFFECT = "Effect/";

		private readonly Dictionary<string, GameObjectRecycle> recycles = new Dictionary<string, GameObjectRecycle>();

		/// <summary>A copy of the effect, hidden, for the caller to show and release; null when there is none.</summary>
		public GameObjectRecycle.GoRecycleItem GetEffect(string effect)
		{
			GameObjectRecycle recycle;
			if (!recycles.TryGetValue(effect, out recycle))
			{
				recycles[effect] = recycle = new GameObjectRecycle(DIR_EFFECT + effect, transform);
			}
			GameObjectRecycle.GoRecycleItem item = recycle.Get();
			if (item != null)
			{
				item.go.SetActive(false);
			}
			return item;
		}

		/// <summary>Shows the effect at position under parent for time seconds.</summary>
		public GameObjectRecycle.GoRecycleItem Play(string effect, Vector3 position, Vector3 eulerAngles, Transform parent, float time)
		{
			GameObjectRecycle.GoRecycleItem item = GetEffect(effect);
			if (item == null)
			{
				return null;
			}
			item.go.transform.parent = parent;
			item.go.transform.position = position;
			item.go.transform.eulerAngles = eulerAngles;
			item.go.SetActive(true);
			StartCoroutine(ReleaseLater(item, time));
			return item;
		}

		private IEnumerator ReleaseLater(GameObjectRecycle.GoRecycleItem item, float time)
		{
			yield return new WaitForSeconds(time);
			item.Release();
		}
	}
}
