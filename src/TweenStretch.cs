using UnityEngine;

/// <summary>
/// Tweens UIStretch.relativeSize from from to to. It waits, off, until it is played.
/// </summary>
public class TweenStretch : UITweener
{
	public Vector2 from;
	public Vector2 to;

	void Awake()
	{
		enabled = false;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIStretch>().relativeSize = new Vector2(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor);
	}
}
