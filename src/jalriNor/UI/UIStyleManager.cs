using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.UI
{
	/// <summary>
	/// The text colours of the UI style, by key.
	/// </summary>
	public class UIStyleManager : Singleton<UIStyleManager>
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>
		{
			{ "Color_Text_01", new Color(1f, 1f, 1f, 1f) },
			{ "Color_Text_02", new Color(1f, 0.85f, 0.2f, 1f) },
		};

		public Color GetColor(string key)
		{
			return colors[key];
		}
	}
}
