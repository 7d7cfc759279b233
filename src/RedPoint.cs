using UnityEngine;

/// <summary>
/// Marks a red point put on a button; obj is what it points to (a GuideInfo).
/// </summary>
public class RedPoint : MonoBehaviour
{
	public object obj;
}
