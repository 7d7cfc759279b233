// Stands in for the Unity engine: Input (only the back key, sent by the host through Engine.PressBack) and KeyCode.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.backThisFrame;
		}
	}
}
