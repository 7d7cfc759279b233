// Stands in for the NGUI library's UIButton: clicks reach the object as messages.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
