// Stands in for the NGUI library's UISlider: a value from 0 to 1, nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = System.Math.Clamp(value, 0f, 1f); }
	}
}
