/*
 * Shows a reward dialog for one to five items: Reset takes a title, either a single item info or a
 * list, and an optional content string, then SetRewardInfos lays out the item slots and sizes the
 * frame. While filling slots it records whether any item is a weapon or a paint, and those flags
 * choose both the OK label and which screen the close and OK buttons open next. Elsewhere in this
 * document it is opened with the title "REWARD" and a one-item list.
 */
using jalriNor.UI;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Legion.Router;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using System.Collections.Generic;

public class RewardState : AbsSniperDialogState
{
	/// <summary>
	/// Refreshed on every SetRewardInfos; with several weapons or paints among the first five
	/// items, the id of the last one in slot order is kept.
	/// </summary>
	private List<ItemInfo> rewardInfos;
	private bool containsWeapon;
	private string weaponId;
	private bool containsPaint;
	private string paintId;
	
    public RewardState()
        : base()
    {
    }

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("reward_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset (messages);
		
		string title = (string)messages[0];
		
		GetCompHolder("reward_01panel").GetComponent<UILabel> ("reward_01_panel01/reward_01_title").text = title;

		// messages[1] may be one ItemInfo, wrapped in a new list, or a List<ItemInfo> kept by
		// reference; any other type makes the cast throw.
		if (messages [1] is ItemInfo)
        {
            rewardInfos = new List<ItemInfo>();
            rewardInfos.Add((ItemInfo)messages[1]);
		}
		else
		{
			rewardInfos = (List<ItemInfo>)messages [1];
		}

		// A string third argument shows the content label with that text; otherwise the label is
		// disabled, so text from an earlier display does not stay visible.
		if(messages.Length > 2 && messages[2] is string)
		{
			GetCompHolder("reward_01panel").GetComponent<UILabel> ("reward_01_panel01/reward_01_content").enabled = true;
			GetCompHolder("reward_01panel").GetComponent<UILabel> ("reward_01_panel01/reward_01_content").text = (string)messages[2];
		}
		else
		{
			GetCompHolder("reward_01panel").GetComponent<UILabel> ("reward_01_panel01/reward_01_content").enabled = false;
		}

		SetRewardInfos ();

		SingletonScript<SoundManager>.Instance.PlayEffect("collect_gift", false);
	}

	private void SetRewardInfos()
	{
		NGUICompHolder panel = GetCompHolder("reward_01panel");

		// Only five slots exist, so items past the fifth are neither shown nor checked for weapon
		// or paint.
		int offsetCount = Mathf.Min(5, rewardInfos.Count);

		// Centres the visible slots on 0.5 with 0.15 spacing: for 3 items offsetX = 0.5 - 2 / 2 *
		// 0.15 = 0.35, so slots sit at 0.35, 0.5 and 0.65; one item sits at 0.5.
		float offsetX = 0.5f - (offsetCount - 1) * 1.0f / 2 * 0.15f;

		containsWeapon = false;
		containsPaint = false;

		for(int i = 0; i < 5; i++)
		{
			UISprite icon = panel.GetComponent<UISprite>(string.Format("reward_01_panel01/reward_reward0{0}", (i + 1)));
			UILabel count = panel.GetComponent<UILabel>(string.Format("reward_01_panel01/reward_reward0{0}count", (i + 1)));
			UISprite light1 = panel.GetComponent<UISprite>(string.Format("reward_01_panel01/reward_reward0{0}light1", (i + 1)));
			UISprite light2 = panel.GetComponent<UISprite>(string.Format("reward_01_panel01/reward_reward0{0}light2", (i + 1)));

			if(i < rewardInfos.Count)
			{
				ItemInfo rewardInfo = rewardInfos[i];

				// The weapon check comes first, so an id containing both "WeaponInfo" and "Paint"
				// counts as a weapon.
				if(rewardInfo.ID.Contains("WeaponInfo"))
				{
					containsWeapon = true;
					weaponId = rewardInfo.ID;
				}
				else if(rewardInfo.ID.Contains("Paint"))
				{
					containsPaint = true;
					paintId = rewardInfo.ID;
				}

				icon.enabled = true;
				icon.gameObject.SetActiveRecursively(true);
				count.enabled = true;
				light1.enabled = true;
				light2.enabled = true;

				icon.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.15f;
				count.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.15f;
				light1.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.15f;
				light2.GetComponent<UIAnchor>().relativeOffset.x = offsetX + i * 0.15f;

				NGUIRes.SetSprite(icon, rewardInfo.icon);
				count.text = "x" + ItemInfo.GetStr(rewardInfo.count);
			}
			else
			{
				// Unused slots are disabled and deactivated, so a shorter list shown after a
				// longer one hides the leftover slots.
				icon.enabled = false;
				icon.gameObject.SetActiveRecursively(false);
				count.enabled = false;
				light1.enabled = false;
				light2.enabled = false;
			}
		}

		// Frame width follows the full item count: 1 item gives 0.3, 2 or 3 give 0.5, any other
		// count, including 0 or more than 5, gives 0.75 with the OK button at 0.7; the close
		// button moves right to match.
		switch(rewardInfos.Count)
		{
			case 1:
			{
					panel.GetComponent<UIAnchor>("reward_01_panel01/reward_01_close").relativeOffset.x = 0.69f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame01").relativeSize.x = 0.3f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame02").relativeSize.x = 0.3f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame03").relativeSize.x = 0.3f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_okbtn").relativeSize.x = 0.3f;
					break;
			}
			case 2:
			case 3:
			{
					panel.GetComponent<UIAnchor>("reward_01_panel01/reward_01_close").relativeOffset.x = 0.79f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame01").relativeSize.x = 0.5f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame02").relativeSize.x = 0.5f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame03").relativeSize.x = 0.5f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_okbtn").relativeSize.x = 0.5f;
					break;
			}
			default:
			{
					panel.GetComponent<UIAnchor>("reward_01_panel01/reward_01_close").relativeOffset.x = 0.94f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame01").relativeSize.x = 0.75f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame02").relativeSize.x = 0.75f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_frame03").relativeSize.x = 0.75f;
					panel.GetComponent<UIStretch>("reward_01_panel01/reward_01_okbtn").relativeSize.x = 0.7f;
					break;
			}
		}

		// Weapon takes priority over paint, the same order OnClick uses.
		if (containsWeapon)
		{
			panel.GetComponent<UILabel>("reward_01_panel01/reward_01_okbtn/reward_01_oklabel").text = "VIEW";
		}
		else if(containsPaint)
		{
			panel.GetComponent<UILabel>("reward_01_panel01/reward_01_okbtn/reward_01_oklabel").text = "PAINT";
		}
		else
		{
			panel.GetComponent<UILabel>("reward_01_panel01/reward_01_okbtn/reward_01_oklabel").text = "COLLECT";
		}
	}

    public override void OnClick (GameObject go)
    {
        base.OnClick (go);

		switch(go.name)
		{
			case "reward_01_close":
			case "reward_01_okbtn":
				{
					// Close and OK both leave the dialog first; then a weapon opens weapon upgrade
					// for the recorded id, a paint opens paint selection for the weapon its paint
					// info names, and plain items just close.
					Singleton<DoodleLegion>.Instance.UILast();
					if(containsWeapon)
					{
						Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(GameData.Instance.GetWeaponInfo(weaponId));
					}
					else if(containsPaint)
					{
						Singleton<DoodleLegion>.Instance.UINext<PaintSelectState>(GameData.Instance.GetWeaponInfo(GameData.Instance.GetPaintInfo(paintId).weapon_id));
					}
				}
				break;
		}
	}
}
