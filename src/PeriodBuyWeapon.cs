/*
 * Runs the eight-hour weapon search countdown of the smuggler flow, measured from the player's
 * DateBuySmuggler. Update redraws the timer every frame. When the time runs out, Update saves the
 * "foundWeapon" step, moves to the next step and opens FoundNewWeapon with its box closed. SpeedUp
 * ends the wait early for one hard currency, and AbortBuy resets the smuggler state and its
 * PlayerPrefs keys.
 */
using UnityEngine;
using System;
using Assets.Scripts.Network;

public class PeriodBuyWeapon : NextButton
{
	public UILabel Time;
	public UILabel SpeedUpLabel;
	private const int HC_SPEEDUP = 1;
	
	private static TimeSpan PERIOD = new TimeSpan( 8, 0, 0 );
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
		TimeSpan period = GetCurrentPeriod();
		if( period <= TimeSpan.Zero )
		{
			var playerIoInstance = PlayerIONetwork.Instance;
			var player = playerIoInstance.Player;
			player.SmugglerStepId = "foundWeapon";
			player.SaveToDb();
		
			ClickNextStep();
			// Init(false) shows the box closed, and FoundNewWeapon activates its own object.
			NextStep.GetComponent<FoundNewWeapon>().Init( false );
		}
		else
		{
			Time.text = string.Format( "{0}:{1}:{2}",
				( period.Hours < 10 ? "0" : string.Empty ) + period.Hours,
				( period.Minutes < 10 ? "0" : string.Empty ) + period.Minutes,
				( period.Seconds < 10 ? "0" : string.Empty ) + period.Seconds );
		}
	}
	
	private void AbortBuy()
	{
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		string weapon = PlayerPrefs.GetString("CurrentWeaponForSearch");
		if ( weapon != string.Empty )
		{
			GoogleAnalytics.SendEvent("Smuggler","Cancel Search",weapon,0);
		}
		// Setting DateBuySmuggler to MinValue makes GetCurrentPeriod negative.
		player.DateBuySmuggler = DateTime.MinValue;
		player.SmugglerStepId = "default";
		player.SaveToDb();
		PlayerPrefs.SetString("SmagglerMech", string.Empty );
		PlayerPrefs.SetInt("SmagglerWeapon",-1);
	}
	
	private void SpeedUp()
	{
		TimeSpan period = GetCurrentPeriod();
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		if ( HC_SPEEDUP <= player.HardCurrency )
		{
			// Moving the start date back by the time left makes the elapsed time equal to PERIOD.
			// For example, with 3 h left of 8, a start 5 h ago becomes 8 h ago, so the remaining
			// time is zero.
			player.DateBuySmuggler = player.DateBuySmuggler.Add( -period );
			player.SmugglerStepId = "foundWeapon";
			player.HardCurrency -= HC_SPEEDUP;
			player.SaveToDb();
			string weapon = PlayerPrefs.GetString("CurrentWeaponForSearch");
			if ( weapon != string.Empty )
			{
				GoogleAnalytics.SendEvent("Smuggler","Speed-Up",weapon,HC_SPEEDUP);
			}
			
			CurrentStep.SetActive( false );
		
			NextStep.GetComponent<FoundNewWeapon>().Init( false );
		}
		else
		{
			EventDispatcher.Instance.Dispatch( "notEnoughMaterialX",
				new GoToStoreEventArgs(() =>
                   	{
                   		EventDispatcher.Instance.Dispatch( "closeSmuggler", null );
					}) );
		}
	}
	
	public static TimeSpan GetCurrentPeriod()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		DateTime dateBuySmuggler = player.DateBuySmuggler;
		DateTime now = DateTime.Now;
		// Returns 8 h minus the time elapsed since DateBuySmuggler; zero or less means the search
		// is finished.
		TimeSpan currentPeriod = PERIOD - (now - dateBuySmuggler);
		
		return currentPeriod;
	}
}
