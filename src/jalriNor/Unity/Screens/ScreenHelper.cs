using UnityEngine;

namespace jalriNor.Unity.Screens
{
	public static class ScreenHelper
	{
		/// <summary>The screen's dots per inch, to turn finger distances into the same amount on any screen.</summary>
		public static float GetDpi()
		{
			return Screen.dpi;
		}
	}
}
