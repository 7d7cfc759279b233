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

		// A component added by hand (not through Instance) becomes the instance and is kept too.
		protected virtual void Awake()
		{
			if (instance == null)
			{
				instance = this as T;
				Object.DontDestroyOnLoad(gameObject);
			}
		}
	}
}
