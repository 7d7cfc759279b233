using UnityEngine;
using jalriNor.Unity.Screens;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// The HUD's zoom part, on the zoom thumb of the playing panel: the zoom slider (dragging the thumb up zooms
	/// in) and, beside it, the sniper scope, the assault cross, the magazine and the reload and fire-rate bars.
	/// </summary>
	public class UIZoom : MonoBehaviour
	{
		private UISlider mSlider;
		private float reloadStart;
		private float reloadTime;
		private float fireStart;
		private float fireTime;

		public UISlider slider
		{
			get
			{
				if (mSlider == null)
				{
					mSlider = GetComponent<UISlider>();
				}
				return mSlider;
			}
		}

		private GameObject Part(string name)
		{
			return transform.parent.Find(name).gameObject;
		}

		void OnDrag(Vector2 delta)
		{
			if (!NGUIManager.Instance.IsInputLocked)
			{
				slider.value += delta.y / ScreenHelper.GetDpi();
			}
		}

		void Update()
		{
			Fill("play_01_reload", reloadStart, reloadTime);
			Fill("play_01_firerate", fireStart, fireTime);
		}

		// A bar fills over its time in game time and is shown only meanwhile.
		private void Fill(string name, float start, float time)
		{
			float progress = time > 0 ? (Time.time - start) / time : 1;
			GameObject bar = Part(name);
			bar.SetActive(progress < 1);
			bar.GetComponent<UISprite>().fillAmount = Mathf.Clamp01(progress);
		}

		/// <summary>The magazine as "current/max", or "∞" while unlimited.</summary>
		public void UpdateCart(int current, int max, bool unlimited)
		{
			Part("play_01_cart").GetComponent<UILabel>().text = unlimited ? "∞" : current + "/" + max;
		}

		public void ShowSniperScope()
		{
			Part("play_01_sniperscope").SetActive(true);
		}

		public void HideSniperScope()
		{
			Part("play_01_sniperscope").SetActive(false);
		}

		public void ShowAssault()
		{
			Part("play_01_assault").SetActive(true);
		}

		public void HideAssault()
		{
			Part("play_01_assault").SetActive(false);
		}

		/// <summary>Shows the reload bar filling over time seconds.</summary>
		public void Reload(float time)
		{
			reloadStart = Time.time;
			reloadTime = time;
		}

		/// <summary>Shows the fire-rate bar filling until the next shot may go.</summary>
		public void FireSniper(float fireRate)
		{
			fireStart = Time.time;
			fireTime = fireRate;
		}

		public void FireAssault(float fireRate)
		{
			FireSniper(fireRate);
		}
	}
}
