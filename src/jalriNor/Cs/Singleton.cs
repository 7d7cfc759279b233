namespace jalriNor.Cs
{
	/// <summary>
	/// Plain singleton base, used as <c>class X : Singleton&lt;X&gt;</c>; X.Instance and Singleton&lt;X&gt;.Instance are one object.
	/// </summary>
	public abstract class Singleton<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}
}
