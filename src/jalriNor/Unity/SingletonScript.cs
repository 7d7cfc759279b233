using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// MonoBehaviour singleton base, used as <c>class X : SingletonScript&lt;X&gt;</c>. On first use it creates a kept
	/// GameObject named after the type with the component on it.
	/// </summary>
	public abstract class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
