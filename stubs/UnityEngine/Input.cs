// Stands in for the Unity engine: Input (only the back key, sent by the host through Engine.PressBack) and KeyCode.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323, Mouse1, Mouse2,
		Menu = 319
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.backThisFrame;
		}

		public static bool GetKey(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.backThisFrame;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static bool anyKeyDown
		{
			get { return Engine.backThisFrame; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static int touchCount
		{
			get { return 0; }
		}
	}
}
