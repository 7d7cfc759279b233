using System.Collections;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// A skill of the player, on for Duration seconds of game time. A skill with an item spends one on each use;
	/// with none left, the power-up shop opens instead.
	/// </summary>
	public abstract class AbsSkill : MonoBehaviour
	{
		protected InputPlayerController player;

		protected virtual string ItemId
		{
			get { return null; }
		}

		protected virtual float Duration
		{
			get { return 10f; }
		}

		public void Use(InputPlayerController player)
		{
			this.player = player;
			if (ItemId != null)
			{
				if (GameData.Instance.GetItemInfo(ItemId).count <= 0)
				{
					DoodleLegion.Instance.UINext<PowerUpsBuyState>(ItemId);
					return;
				}
				GameData.Instance.UpdateItemInfo(ItemId, -1, true);
				GameContext.Instance.st_powerup_used++;
			}
			StopAllCoroutines();
			StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			Switch(true);
			yield return new WaitForSeconds(Duration);
			Switch(false);
		}

		protected abstract void Switch(bool on);
	}
}
