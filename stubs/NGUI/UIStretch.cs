// Stands in for the NGUI library's UIStretch: the settings are kept, nothing is laid out.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
}
