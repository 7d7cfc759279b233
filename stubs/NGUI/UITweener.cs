// Stands in for the NGUI library's UITweener: a one-shot tween that waits `delay`, runs for `duration`
// and switches itself off at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;

	float mFactor;
	float mElapsed;

	// Back to the start: the delay runs again and the start value is applied.
	public void ResetToBeginning()
	{
		mElapsed = 0f;
		mFactor = 0f;
		OnUpdate(0f);
	}

	protected virtual void Update()
	{
		mElapsed += Time.unscaledDeltaTime;
		if (mElapsed < delay)
		{
			return;
		}
		mFactor = duration > 0f ? System.Math.Clamp((mElapsed - delay) / duration, 0f, 1f) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);
}
