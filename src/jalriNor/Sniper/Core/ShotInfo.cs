using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>Where a shot hit.</summary>
	public class ShotInfo
	{
		public RaycastHit raycastHit;
	}
}
