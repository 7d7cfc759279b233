using System.Collections;

namespace jalriNor.UI
{
	/// <summary>
	/// A screen of the UI, driven by the router: created and Init once, then pushed and popped.
	/// </summary>
	public interface IUIState
	{
		/// <summary>The state's name, its class name.</summary>
		string Key();

		/// <summary>The state that back (UILast) leads to.</summary>
		IUIState LastState { get; set; }

		void Init();

		void Reset(params object[] messages);

		void Active(bool active);

		void Destroy();

		IEnumerator PushIn(IUIState state, params object[] messages);

		IEnumerator PushOut(IUIState state, params object[] messages);

		IEnumerator PopIn(IUIState state, params object[] messages);

		IEnumerator PopOut(IUIState state, params object[] messages);
	}
}
