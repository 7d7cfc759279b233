/*
 * Runs a shop panel with three tabs: bucks (item01), golds (item02) and packages (TYPE_PACKAGE).
 * Reset keeps the chosen tab in type, reloads the Bucks and Golds tables, shows either the
 * six-slot price grid or the sale list, and refills both. Tab buttons call Reset with a tab name,
 * while LTO events call it with none. A grid click maps its parent panel name to an index 0–5 that
 * Payment turns into a platform purchase, and package buttons buy through GameData and open a
 * reward screen.
 */
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity.IO;
using System.Collections.Generic;
using System;
using jalriNor.Unity.Services;
using jalriNor.Unity;
using jalriNor.Unity.GameObjects;
using jalriNor.Excel;

public class PaymentState : AbsSniperPanelState
{
	public const string TYPE_PACKAGE = "Package";
	/// <summary>
	/// Reloaded on each Reset, which reads entries 0 to 5 of the chosen list, so each table needs
	/// at least six rows.
	/// </summary>
	private List<Bucks> bucks;
	private List<Golds> golds;
	
	/// <summary>
	/// Any value other than item01 or TYPE_PACKAGE, including null before a tab is chosen, fills
	/// the grid from golds.
	/// </summary>
	public string type;
	
	public PaymentState ()
	{}
	
	public override void Init()
	{
		AddCompHolder (new NGUICompHolder ("buckgoldshoptabpanel", new Vector2 (0.5f, 0.5f), Vector2.one));
		AddCompHolder (new NGUICompHolder ("buckgoldshoppanel", new Vector2 (0.5f, 0.5f), Vector2.one));
		AddCompHolder (new NGUICompHolder ("sale_01panel", new Vector2 (0.5f, 0.5f), Vector2.one));
		
		AddCompHolder (new TopBarHolder ("main_topbar", new Vector2 (0.5f, 0.5f), Vector2.one, false));
		
		DoodleLegion.Instance.EventRegister<LtoInfo>(OnLtoInfo);
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		
		DoodleLegion.Instance.EventUnregister<LtoInfo>(OnLtoInfo);
	}
	
	void OnLtoInfo(LtoInfo ltoInfo)
	{
		// Called with no messages, so the current tab is kept and only the data is redrawn.
		Reset ();
	}
	
	public override void Reset (params object[] messages)
	{
		// The tab asked for (item01, item02 or TYPE_PACKAGE) stays until another is asked.
		if(messages.Length > 0)
			type = (string)messages[0];
		bucks = GameData.Instance.SelectAll<Bucks>();
		golds = GameData.Instance.SelectAll<Golds>();
		// The grid and the sale panel are toggled with opposite conditions, so exactly one of them
		// is active.
		GetCompHolder ("buckgoldshoppanel").GetChild ("buckgoldshop_panel01").SetActive (type != TYPE_PACKAGE);
		GetCompHolder ("sale_01panel").GetChild ("sale_01_panel01").SetActive (type == TYPE_PACKAGE);
		// Six fixed slots named itempanel01 to itempanel06 match list indices 0 to 5.
		for(int i = 0; i < 6; i++)
		{
			GameObject item = GetCompHolder ("buckgoldshoppanel").GetChild ("buckgoldshop_panel01/buckgoldshop_itempanel0" + (i + 1));
			if(type == "item01")
				ResetViewItem (bucks[i], item);
			else
				ResetViewItem (golds[i], item);
		}
		SaleAdapter adapter = GetCompHolder ("sale_01panel").go.GetComponent<SaleAdapter>();
		// The sale list is refilled on every Reset, even while the grid tab is shown.
		adapter.Items = GameData.Instance.GetOfferingLtoInfos();
		adapter.Reset();
	}
	
	public override void OnClick (GameObject go)
	{
		base.OnClick (go);
		
		switch(go.name) {
		case "buckgoldshop_btn06_bucks":
			Reset("item01");
			break;
		case "buckgoldshop_btn06_golds":
			Reset("item02");
			break;
		case "buckgoldshop_btn06":
			Reset(TYPE_PACKAGE);
			break;
		case "buckgoldshop_goldbtn03":
			// The slot index comes from the button's parent panel name; for example, itempanel03
			// gives index 2.
			switch(go.transform.parent.name)
			{
			case "buckgoldshop_itempanel01":
				Payment(type, 0);
				break;
			case "buckgoldshop_itempanel02":
				Payment(type, 1);
				break;
			case "buckgoldshop_itempanel03":
				Payment(type, 2);
				break;
			case "buckgoldshop_itempanel04":
				Payment(type, 3);
				break;
			case "buckgoldshop_itempanel05":
				Payment(type, 4);
				break;
			case "buckgoldshop_itempanel06":
				Payment(type, 5);
				break;
			}
			
			break;
		case "shop_goldbtn03":
			// The clicked button carries its offer in NGUIClick.obj.
			LtoInfo ltoInfo=(LtoInfo)go.GetComponent<NGUIClick>().obj;
			bool result=GameData.Instance.BuyLtoInfo(ltoInfo);
			
			// A successful non-USD purchase redraws, opens RewardState with the offer's items and
			// logs it. A successful USD purchase does nothing more here. A failed one calls Reset
			// with the offer's price as the tab, which shows the bucks grid when that price is
			// item01.
			if(result && !ltoInfo.price.Equals("USD"))
			{
				Reset ();
				
				DoodleLegion.Instance.UINext<RewardState>(ltoInfo.name, GameData.Instance.GetItemInfos(ltoInfo));
				
				FlurryLogger.Instance.LTO(ltoInfo.name);
			}
			else if(!result)
			{
				Reset (ltoInfo.price);
			}
			break;
		}
	}
	
	public void ResetViewItem(Bucks buck, GameObject go)
	{
		// Any exception stops filling the slot and is swallowed, so labels after the failing one
		// keep their previous text.
		try
		{
			go.GetChild<UILabel>("buckgoldshop_panelsale01/buckgoldshop_sale01").text="VIP EXP+"+buck.vip_point;
			// The total is count times the current VIP diamond_extra factor, truncated to int; for
			// example, 100 with factor 1.25 shows 125. packgetitle03 shows the base count and the
			// factor separately.
			go.GetChild<UILabel>("buckgoldshop_packgetitle01").text ="="+ItemInfo.GetStr((int)(buck.count * GameData.Instance.GetCurrentVipInfo().diamond_extra));
			go.GetChild<UILabel>("buckgoldshop_packgetitle02").text="VIP EXP+"+buck.vip_point;
			go.GetChild<UILabel>("buckgoldshop_packgetitle03").text=ItemInfo.GetStr(buck.count)+" [ffa200]x "+GameData.Instance.GetCurrentVipInfo().diamond_extra.ToString("0.00")+"[-]";
			go.GetChild<UILabel>("buckgoldshop_nub03").text=buck.price_dollars.ToString();
			go.GetChild<UILabel>("buckgoldshop_packgetitle04").text=("VIP "+GameData.Instance.GetVipName());
			
			NGUIRes.SetSprite(go.GetChild<UISprite>("buckgoldshop_moneyicon01"), buck.icon);
		}
		catch(Exception)
		{
			
		}
	}
	
	/// <summary>
	/// Same slot layout as the Bucks overload, filled from a Golds row.
	/// </summary>
	public void ResetViewItem(Golds gold, GameObject go)
	{
		try
		{
			go.GetChild<UILabel>("buckgoldshop_panelsale01/buckgoldshop_sale01").text="VIP EXP+"+gold.vip_point;
			go.GetChild<UILabel>("buckgoldshop_packgetitle01").text ="="+ItemInfo.GetStr((int)(gold.count * GameData.Instance.GetCurrentVipInfo().diamond_extra));
			go.GetChild<UILabel>("buckgoldshop_packgetitle02").text="VIP EXP+"+gold.vip_point;
			go.GetChild<UILabel>("buckgoldshop_packgetitle03").text=ItemInfo.GetStr(gold.count)+" [ffa200]x "+GameData.Instance.GetCurrentVipInfo().diamond_extra.ToString("0.00")+"[-]";
			go.GetChild<UILabel>("buckgoldshop_nub03").text=gold.price_dollars.ToString();
			go.GetChild<UILabel>("buckgoldshop_packgetitle04").text=("VIP "+GameData.Instance.GetVipName());
			
			NGUIRes.SetSprite(go.GetChild<UISprite>("buckgoldshop_moneyicon01"), gold.icon);
		}
		catch(Exception)
		{
			
		}
	}
	
	public void Payment(string paymentType, int index)
	{
		// Bucks slots buy platform indices 0–5 and golds slots buy 6–11; for example, golds slot 2
		// buys index 8. Any other type buys nothing.
		switch(paymentType)
		{
		case "item01":
			DoodlePlatform.Purchase(index);
			break;
		case "item02":
			DoodlePlatform.Purchase(index+6);
			break;
		}
	}
	
	public override void OnShowAds()
	{}
	
	public override void OnHideAds()
	{
		// Hides the video icon when ads are hidden; OnShowAds does nothing.
		Adunion4Unity.Instance.HiddenVideoIcon();
	}
}
