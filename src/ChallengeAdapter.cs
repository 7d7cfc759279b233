using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion.UI;
using jalriNor.UI;

/// <summary>
/// The rows of the achievements or daily challenges page of PlayerInfoState.
/// </summary>
public abstract class ChallengeAdapter<T> : AbsListAdapter<T> where T : ChallengeInfo
{
	public override void ResetView(int index, GameObject view)
	{
		T item = GetItem(index);
		GetChild<UILabel>(view, "achieve_title").text = item.name;
		GetChild<UILabel>(view, "achieve_contents").text = item.description;
		GetChild<UILabel>(view, "achieve_nub01").text = "x" + ItemInfo.GetStr(item.reward_count);
		NGUIRes.SetSprite(GetChild<UISprite>(view, "achieve_icon"), GameData.Instance.GetItemInfo(item.reward_id).icon);
		GetChild<UILabel>(view, "achieve_done").enabled = item.is_rewarded;
		// The claim button carries its row and shows only while the reward can be claimed.
		GetChild<NGUIClick>(view, "achieve_goldbtn03").obj = item;
		GetChild<NGUIClick>(view, "achieve_goldbtn03").gameObject.SetActive(item.IsAvailable());
	}
}
