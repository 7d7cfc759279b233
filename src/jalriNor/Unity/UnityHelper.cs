using UnityEngine;

namespace jalriNor.Unity
{
	public static class UnityHelper
	{
		/// <summary>
		/// Puts the object and all its children on the named layer.
		/// </summary>
		public static void SetLayer(Transform t, string layerName)
		{
			t.gameObject.layer = LayerMask.NameToLayer(layerName);
			for (int i = 0; i < t.childCount; i++)
			{
				SetLayer(t.GetChild(i), layerName);
			}
		}
	}
}
