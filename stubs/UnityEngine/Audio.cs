// Stands in for the Unity engine: audio (no sound; it keeps only the playing state).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;

		// A clip plays for its length (real time, by pitch) unless it loops.
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && (Time.realtimeSinceStartup - startedAt) * Mathf.Abs(pitch) >= clip.length)
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
