// Stands in for the NGUI library's UIWidget: no drawing, only the state the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = new Color(1f, 1f, 1f, 1f);
	int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// As in NGUI, alpha is the colour's alpha.
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}
