using jalriNor.Unity;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// The black fade between panels and the black bars at the top and bottom. Nothing is drawn here, so what is
	/// left of it is the fade's time, which the panels wait for.
	/// </summary>
	public class BlackUIMask : SingletonScript<BlackUIMask>
	{
		public float GetBlackInTime()
		{
			return 0.3f;
		}

		public void Play()
		{
		}

		public void HideBlackTopBottom()
		{
		}
	}
}
