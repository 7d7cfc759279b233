using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>The mission's wanted view: shown while paused, hidden while playing.</summary>
	public class Wanted : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
