using UnityEngine;

namespace jalriNor.Sniper.Core
{
	/// <summary>The one who uses a gun: the gun's state coroutines are given their user.</summary>
	public abstract class AbsItem : MonoBehaviour
	{
	}
}
