using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>The sway of an aimed gun: a slow wander of xScale/yScale degrees at most.</summary>
	public class AimCurve
	{
		public float xScale = 0.02f;
		public float yScale = 0.02f;

		public Vector2 Evaluate(float time)
		{
			return new Vector2(Mathf.Sin(time * 0.9f) * xScale, Mathf.Sin(time * 1.7f) * yScale);
		}
	}
}
