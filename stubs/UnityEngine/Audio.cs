// Stands in for the Unity engine: audio (no sound; it keeps only the volume).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
	}
}
