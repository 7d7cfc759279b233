using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion.UI;
using jalriNor.UI;

/// <summary>
/// The running offers on the package tab of PaymentState, each with its buy button (shop_goldbtn03).
/// </summary>
public class SaleAdapter : AbsListAdapter<LtoInfo>
{
	public override void ResetView(int index, GameObject view)
	{
		LtoInfo item = GetItem(index);
		GetChild<UILabel>(view, "shop_title").text = item.name;
		GetChild<UILabel>(view, "shop_panelsale01/shop_sale01").text = item.discount;
		GetChild<UILabel>(view, "shop_contents").text = string.Join(", ", GameData.Instance.GetItemInfos(item).ConvertAll(i => i.name + " x" + i.count));
		GetChild<UILabel>(view, "shop_time").text = item.GetTimeStr();
		GetChild<UILabel>(view, "shop_nub03").text = item.price == "USD" ? "USD" : ItemInfo.GetStr(item.price_count);
		GetChild<NGUIClick>(view, "shop_goldbtn03").obj = item;
	}
}
