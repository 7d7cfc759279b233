using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Sound effects by name, each with an AudioSource on a child of that name. No sound is heard here: it keeps
/// which effects loop.
/// </summary>
public class SoundManager : SingletonScript<SoundManager>
{
	private HashSet<string> looping = new HashSet<string>();

	public void PlayEffect(string name, bool loop)
	{
		if (loop)
		{
			looping.Add(name);
		}
	}

	public void StopEffect(string name)
	{
		looping.Remove(name);
	}

	public AudioSource GetAudioSource(string name)
	{
		Transform child = transform.Find(name);
		if (child == null)
		{
			child = new GameObject(name).transform;
			child.parent = transform;
			child.gameObject.AddComponent<AudioSource>();
		}
		return child.GetComponent<AudioSource>();
	}
}
