using UnityEngine;

namespace jalriNor.Async
{
	/// <summary>
	/// Waits in unscaled time, so it also ends while Time.timeScale is zero.
	/// </summary>
	public class WaitForRealSeconds : CustomYieldInstruction
	{
		private float end;

		public WaitForRealSeconds(float seconds)
		{
			end = Time.realtimeSinceStartup + seconds;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < end; }
		}
	}
}
