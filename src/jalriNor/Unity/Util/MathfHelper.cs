using UnityEngine;

namespace jalriNor.Unity.Util
{
	public static class MathfHelper
	{
		/// <summary>value clamped to [min, max].</summary>
		public static float Range(float value, float min, float max)
		{
			return Mathf.Clamp(value, min, max);
		}
	}
}
