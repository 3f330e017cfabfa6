/*
 * Runs the 8 hour mech search countdown, with an option to skip it for hard currency. When the
 * time runs out or is skipped, it saves the FoundMech step and hands over to the FoundNewMech
 * component on NextStep through Init(false). Aborting clears the search.
 */
using System;
using Assets.Scripts.Network;

using UnityEngine;

public class PeriodBuy : NextButton
{
	public UILabel      Time;
	public UILabel 		SpeedUpLabel;
	private const int   HC_SPEEDUP = 1;
	
	private static readonly TimeSpan PERIOD = new TimeSpan(8, 0, 0);
	
	public static TimeSpan GetPeriod
	{
		get { return PERIOD; }
	}
	
	void OnEnable()
	{
		SpeedUpLabel.text = HC_SPEEDUP.ToString();
	}
	
	private void Update()
	{
		TimeSpan currentPeriod = GetCurrentPeriod();
		
		// The search is done: ClickNextStep shows NextStep, and Init fills its offer with a fresh
		// GetMechCult pick.
		if (currentPeriod <= TimeSpan.Zero)
		{
			SyncPlayer player = PlayerIONetwork.Instance.Player;

			player.SmugglerStepId = SmugglerStepIds.FoundMech;
			player.SaveToDb();
			
			ClickNextStep();
			NextStep.GetComponent<FoundNewMech>().Init(false);
		}
		else
		{
			Time.text = string.Format("{0}:{1}:{2}", (currentPeriod.Hours < 10 ? "0" : string.Empty)+currentPeriod.Hours, 
								                     (currentPeriod.Minutes < 10 ? "0" : string.Empty)+currentPeriod.Minutes,
								                     (currentPeriod.Seconds < 10 ? "0" : string.Empty)+currentPeriod.Seconds);
		}
	}
	
	private void AbortBuy()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		string currenMech = PlayerPrefs.GetString("CurrentMeachForSearch");
		
		if (currenMech != string.Empty) 
		{
			GoogleAnalytics.SendEvent("Smuggler", "Cancel Search", currenMech, 0);	
		}
		
		// Clearing the date and step cancels the search in the saved state only; no panel is
		// switched here.
		player.DateBuySmuggler = DateTime.MinValue;
		
		player.SmugglerStepId = SmugglerStepIds.Default;
					
		player.SaveToDb();
		
	}
	
	private void SpeedUp()
	{
		TimeSpan currentPeriod = GetCurrentPeriod();
		
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		if (HC_SPEEDUP <= player.HardCurrency)
		{
			// Moves the start back by the remaining time so that 8 hours look elapsed: with a
			// 10:00 start at 15:00, 3 hours remain and the date becomes 07:00.
			player.DateBuySmuggler = player.DateBuySmuggler.Add(-currentPeriod);
			player.SmugglerStepId = SmugglerStepIds.FoundMech;
			player.HardCurrency -= HC_SPEEDUP;
			player.SaveToDb();
			
			string currenMech = PlayerPrefs.GetString("CurrentMeachForSearch");

			if (currenMech != string.Empty) 
			{
				GoogleAnalytics.SendEvent("Smuggler", "Speed-Up", currenMech, HC_SPEEDUP);
			}
			
			CurrentStep.SetActive(false);
			// Init activates the NextStep object itself.
			NextStep.GetComponent<FoundNewMech>().Init(false);
		}
		else
		{
			EventDispatcher.Instance.Dispatch("notEnoughMaterialX", 
			                                  new GoToStoreEventArgs(() => { EventDispatcher.Instance.Dispatch("closeSmuggler", null); }));
		}
	}

	
	public static TimeSpan GetCurrentPeriod()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		DateTime datePay = player.DateBuySmuggler;

		DateTime dateNow = DateTime.Now;
		
		// Remaining search time is 8 hours minus the time since DateBuySmuggler.
		TimeSpan currentPeriod = PERIOD - (dateNow - datePay);

		return currentPeriod;
	}
}
