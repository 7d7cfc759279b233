using UnityEngine;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// Shows only the child at the index; -1 hides all.
	/// </summary>
	public class UISwitcher : MonoBehaviour
	{
		public void Switch(int index)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(i == index);
			}
		}
	}
}
