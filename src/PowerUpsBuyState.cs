/*
 * Runs a buy dialog for one power-up, chosen by ID in Reset and kept across later Resets that pass
 * no message. Reset fills in the item's names, icons, tips and the prices of three bundle sizes. A
 * button buys 1, 10 or 50 at a discount, paid in the power-up's price item. When that balance is
 * too small, the dialog closes and PaymentState opens on the price item's tab.
 */
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Legion;
using jalriNor.Cs;
using jalriNor.Unity.IO;
using jalriNor.Excel;

public class PowerUpsBuyState : AbsSniperDialogState
{
	/// <summary>
	/// Set only by a single-message Reset, so the first Reset must pass the ID before itemInfo can
	/// be read.
	/// </summary>
	private string powerUpId=string.Empty;
	private ItemInfo itemInfo;
	
	public PowerUpsBuyState()
	{}
	
	public override void Init()
	{
		AddCompHolder(new NGUICompHolder ("buyitem_01panel", new Vector2 (0.5f, 0.5f), Vector2.one));
	}
	
	public override void OnClick (GameObject go)
	{
		base.OnClick (go);
		
		switch(go.name) {
		case "buyitem_01_close":
			DoodleLegion.Instance.UILast ();
			
			Adunion4Unity.Instance.HiddenVideoIcon();
			break;
		case "buyitem_01_goldbtn01":
			BuyPowerUp(1, 1);
			break;
		case "buyitem_01_goldbtn02":
			BuyPowerUp(10, 0.8f);
			break;
		case "buyitem_01_goldbtn03":
			BuyPowerUp(50, 0.6f);
			break;
		}
	}
	
	private void BuyPowerUp(int count, float discount)
	{
		ItemInfo powerUp=GameData.Instance.GetItemInfo(powerUpId);
		ItemInfo priceItem=GameData.Instance.GetItemInfo(powerUp.price);
		// Cost is unit price times count times discount, truncated; for example, price 20 for 10
		// units at 0.8 gives 160.
		int  priceCount=(int)(powerUp.price_count*count*discount);
		
		// The balance of the price item must cover the whole cost; otherwise nothing is added or
		// deducted.
		if(priceItem.count>=priceCount)
		{
			GameData.Instance.UpdateItemInfo(powerUp.ID, count, true);
			// The power-up is added and the price deducted through UpdateItemInfo with signed
			// amounts.
			GameData.Instance.UpdateItemInfo(priceItem.ID, -priceCount, true);
			
			GameContext.Instance.st_powerup_purchase++;
		}
		else
		{
			Adunion4Unity.Instance.HiddenVideoIcon();
			DoodleLegion.Instance.UILast ();
			DoodleLegion.Instance.UINext<PaymentState>(priceItem.ID);
		}
		
		// Logged for every attempt, whether bought or not, as the ID followed by the count.
		FlurryLogger.Instance.POWER_UP(powerUpId + count);
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		// Only exactly one message sets the power-up; zero or several keep the previous one.
		if (messages.Length == 1) {
			powerUpId = (string)messages [0];
			itemInfo = GameData.Instance.GetItemInfo (powerUpId);
		}

		NGUICompHolder holder = GetCompHolder ("buyitem_01panel");
		
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt1").text = itemInfo.name;
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt2").text = itemInfo.name;
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt3").text = itemInfo.name;
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt4").text = "[00FF00]" + " + 1" + "[-]";
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt5").text = "[00FF00]" + " + 10" + "[-]";
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxt6").text = "[00FF00]" + " + 50" + "[-]";
		
		UILabel priceLabel = holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_nub01");
		priceLabel.text = itemInfo.price_count.ToString();
		// The 8× and 30× labels equal 10×0.8 and 50×0.6 from the click handlers before truncation;
		// for example, unit price 20 shows 160 and 600.
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_nub02").text = (itemInfo.price_count *8).ToString();
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_nub03").text = (itemInfo.price_count * 30).ToString();
		
		NGUIRes.SetSprite (holder.GetComponent<UISprite> ("buyitem_01_panel01/buyitem_01_image01"), itemInfo.icon);
		NGUIRes.SetSprite (holder.GetComponent<UISprite> ("buyitem_01_panel01/buyitem_01_image02"), itemInfo.icon);
		NGUIRes.SetSprite (holder.GetComponent<UISprite> ("buyitem_01_panel01/buyitem_01_image03"), itemInfo.icon);
		
		holder.GetComponent<UILabel> ("buyitem_01_panel01/buyitem_01_itemtxtdes").text = itemInfo.tips;
		
		Debug.Log ("+++ PowerUpsBuyState.Reset(): "+powerUpId);
	}
}
