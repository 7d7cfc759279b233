using UnityEngine;

namespace jalriNor.Unity.GameObjects
{
	public static class GameObjectExtension
	{
		/// <summary>
		/// The component T on the child at path (e.g. "a/b"), or null when either is absent.
		/// </summary>
		public static T GetChild<T>(this GameObject go, string path) where T : Component
		{
			Transform child = go.transform.Find(path);
			return child == null ? null : child.GetComponent<T>();
		}
	}
}
