/*
 * Shows an energy dialog with item03's count against its limit and a countdown taken from the
 * "TIMER_ENERGY" background timer. Init subscribes to item and timer events and to a per-frame
 * update, and Destroy removes all three, so the two lists must stay paired. Reset restarts the
 * energy timer and shows the energy cost. The refill button either closes the dialog or, when
 * FillEnergy fails, closes it and opens the payment panel on the item02 tab after a delay.
 */
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Legion;
using jalriNor.Cs;
using jalriNor.Excel;

public class EnergyState : AbsSniperDialogState
{
	/// <summary>
	/// Replaced whenever a TIMER_ENERGY event arrives or Reset runs; Update copies its text to the
	/// label each frame while it is non-null.
	/// </summary>
	private TimeProvider.BgTimer energyTimer;
	private UILabel timeLabel;
	
	public EnergyState()
	{}

	public override void Init()
	{
		DoodleLegion.Instance.EventRegister<ItemInfo>(OnItemInfo);
		DoodleLegion.Instance.EventRegister<TimeProvider.BgTimer>(OnBgTimer);
		
		Handler.Instance .AddUpdateAction (Update);
		
		AddCompHolder (new NGUICompHolder ("energy_01panel", new Vector2 (0.5f, 0.52f), Vector2.one));
		
		energyTimer = TimeProvider.Instance.GetBgTimer ("TIMER_ENERGY");
		
		timeLabel = GetCompHolder ("energy_01panel").GetComponent<UILabel> ("energy_01_panel01/energy_01_itemtxt1");
		
		// Fills the count label once from current data; later changes come in through the
		// OnItemInfo event.
		OnItemInfo (GameData.Instance.GetItemInfo ("item03"));		
	}

	public override void OnClick (GameObject go)
	{
		base.OnClick (go);
		
		switch(go.name) 
		{
		case "energy_01_goldbtn02":
			if(GameData.Instance.FillEnergy())
			{
				DoodleLegion.Instance.UILast ();
			}
			else 
			{
				DoodleLegion.Instance.UILast ();
				// NGUIManager stays locked for the 0.7 second delay, and the lambda unlocks it
				// before opening PaymentState with the item02 tab.
				NGUIManager.Instance.IsLocked=true;
				Handler.Instance.HandleDelay (()=>{
					NGUIManager.Instance.IsLocked=false;
					DoodleLegion.Instance.UINext<PaymentState>("item02");
				}, 0.7f, true);
			}
			break;
		case "energy_01_close":
			DoodleLegion.Instance.UILast();
			break;
		}
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		Global.ResetEnergyTimer ();
		// Fetched again after ResetEnergyTimer so energyTimer holds whatever TimeProvider returns
		// for TIMER_ENERGY at this point.
		energyTimer = TimeProvider.Instance.GetBgTimer ("TIMER_ENERGY");
		
		GetCompHolder ("energy_01panel").GetComponent<UILabel> ("energy_01_panel01/energy_01_nub02").text = GameData.Instance.GetEnergyCostCount ().ToString ();
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		
		DoodleLegion.Instance.EventUnregister<ItemInfo>(OnItemInfo);
		DoodleLegion.Instance.EventUnregister<TimeProvider.BgTimer>(OnBgTimer);
		
		Handler.Instance .RemoveUpdateAction (Update);
	}
	
	private void OnItemInfo(ItemInfo itemInfo)
	{
		// Only item03 changes the display; events for other item IDs are ignored.
		switch (itemInfo.ID) 
		{
		case "item03":
			GetCompHolder ("energy_01panel").GetComponent<UILabel> ("energy_01_panel01/energy_01_itemtxt2").text = itemInfo.count+"/"+itemInfo.count_limit;
			break;
		}
	}
	
	private void OnBgTimer(TimeProvider.BgTimer bgTimer)
	{
		// Events for other timer keys are ignored.
		if (bgTimer.key.Equals ("TIMER_ENERGY")) {
			energyTimer =bgTimer;
		}
	}
	
	private void Update()
	{
		if (energyTimer != null) {
			timeLabel.text =energyTimer.GetTimeStr();
		}
	}
}
