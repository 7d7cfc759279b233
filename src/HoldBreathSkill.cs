using UnityEngine;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

/// <summary>
/// Holding the breath: slow motion and a steady aim for a moment, with the breath heard. It costs no item.
/// </summary>
public class HoldBreathSkill : AbsSkill
{
	public const float SLOW = 0.3f;

	// In game time: about three seconds at SLOW.
	protected override float Duration
	{
		get { return 1f; }
	}

	protected override void Switch(bool on)
	{
		player.holdBreath = on;
		if (on)
		{
			Time.timeScale = SLOW;
			SingletonScript<SoundManager>.Instance.PlayEffect("breath", false);
		}
		else
		{
			// Only its own slow motion ends here; a pause or a result panel keeps its time.
			if (Time.timeScale == SLOW)
			{
				Time.timeScale = 1f;
			}
			SingletonScript<SoundManager>.Instance.StopEffect("breath");
		}
	}
}
