// Stands in for the NGUI library's UIButton: clicks reach the object as messages, this keeps only isEnabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
