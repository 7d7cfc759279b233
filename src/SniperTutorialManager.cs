using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// The tutorials by type. A tutorial runs once: starting it marks it done for good (PlayerPrefs).
/// </summary>
public class SniperTutorialManager : Singleton<SniperTutorialManager>
{
	private Dictionary<Type, SniperTutorial> tutorials = new Dictionary<Type, SniperTutorial>();

	public T GetOrNew<T>() where T : SniperTutorial, new()
	{
		SniperTutorial tutorial;
		if (!tutorials.TryGetValue(typeof(T), out tutorial))
		{
			tutorial = new T();
			tutorials[typeof(T)] = tutorial;
		}
		return (T)tutorial;
	}

	public void StartTutorial<T>() where T : SniperTutorial, new()
	{
		T tutorial = GetOrNew<T>();
		tutorial.IsDone = true;
	}

	// A tutorial has no steps here, so there is nothing to stop.
	public void StopTutorial()
	{
	}
}

/// <summary>
/// A tutorial; it has no steps here, only whether it was done.
/// </summary>
public abstract class SniperTutorial
{
	public bool IsDone
	{
		get { return PlayerPrefs.GetInt("TUTORIAL_" + GetType().Name, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt("TUTORIAL_" + GetType().Name, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}

public class MainPlay : SniperTutorial { }

public class Mission1Zoom : SniperTutorial { }

public class Mission2Zoom : SniperTutorial { }

public class SkillEagleEye : SniperTutorial { }

public class SkillExplodeBullet : SniperTutorial { }

public class SkillUnlimitCart : SniperTutorial { }

public class WeaponRecommendedDialog : SniperTutorial { }
