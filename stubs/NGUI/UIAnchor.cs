// Stands in for the NGUI library's UIAnchor: the settings are kept, nothing is laid out.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 relativeOffset;
}
