/*
 * Start panel of the mech search. It shows the cost and duration when a candidate mech exists. On
 * a paid start it moves to the next step, records the MechSearching step with the current time,
 * and saves.
 */
using System;

using Assets.Scripts.Network;

using UnityEngine;

public class SearchMechs : NextButton
{
	public const int HC_PRICE = 10;
	
	public GameObject searchGroup;

	public GameObject notSearchGroup;

	public UILabel TimeSerch;
	
	public UILabel PriceHardCurrency;
	
	private MechContext _mech;

	void OnEnable()
	{
		_mech = FoundNewMech.GetMechCult();

		// No unowned Cult mech is left, so the not-available group is shown instead.
		if (_mech == null)
		{
			SetActiveGroup(false);
		}
		else
		{
			SetActiveGroup(true);

			TimeSpan period = PeriodBuy.GetPeriod;

			// The 8 hour PeriodBuy length shows as 08:00:00.
			TimeSerch.text = string.Format("{0}:{1}:{2}", (period.Hours < HC_PRICE ? "0" : string.Empty) + period.Hours, 
				(period.Minutes < HC_PRICE ? "0" : string.Empty) + period.Minutes, (period.Seconds < HC_PRICE ? "0" : string.Empty) + period.Seconds);
			
			PriceHardCurrency.text = HC_PRICE.ToString();
		}
	}

	void SetActiveGroup(bool active)
	{
		searchGroup.SetActive(active);

		notSearchGroup.SetActive(!active);
	}

	private void SearchMechStart()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		if (HC_PRICE <= player.HardCurrency)
		{
			ClickNextStep();

			player.HardCurrency -= HC_PRICE;

			GoogleAnalytics.SendEvent("Smuggler", "Search", _mech.Body.Name, HC_PRICE);

			// Later analytics events in the search and offer steps read this name.
			PlayerPrefs.SetString("CurrentMeachForSearch", StringLocalization.Instance.Get(_mech.Body.Name));

			// Start time of the 8 hour countdown.
			player.DateBuySmuggler = DateTime.Now;

			player.SmugglerStepId = SmugglerStepIds.MechSearching;

			player.SaveToDb();
		}
		else
		{
			EventDispatcher.Instance.Dispatch("notEnoughMaterialX", 
			                                  new GoToStoreEventArgs(() => { EventDispatcher.Instance.Dispatch("closeSmuggler", null); }));
		}
	}
}
