// Stands in for the NGUI library's UIPanel: depth and alpha only, nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	int mDepth;
	float mAlpha = 1f;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = System.Math.Clamp(value, 0f, 1f); }
	}
}
