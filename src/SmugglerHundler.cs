/*
 * Opens the smuggler window and routes to the panel for the player's saved step. On the first open
 * it shows the tutorial and records that in PlayerPrefs; later opens look up the step id in a
 * table built in Awake. The searching and opened steps first check their timers against
 * DateBuySmuggler. When time is up or the date was cleared, they save the next step before showing
 * its panel.
 */
using System;

using Assets.Scripts.Network;

using UnityEngine;

public class SmugglerHundler : MonoBehaviour 
{
    public GameObject Steps;

    public GameObject TutorialStep;

    public GameObject Default;
	
	public GameObject StepMechSearching;
	
	public GameObject StepWeaponSearching;
	
	public FoundNewMech StepMechFound;
	
	public FoundNewWeapon StepWeaponFound;
	
	private delegate void SmugglerStepInitializer();
	
	/// <summary>
	/// Must hold every id the player's step can take; an unknown id makes the lookup throw
	/// KeyNotFoundException.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, SmugglerStepInitializer> _initializers = 
		new System.Collections.Generic.Dictionary<string, SmugglerStepInitializer>();

	private void Awake()
	{
		_initializers[SmugglerStepIds.Default]         = DefaultStep;
		_initializers[SmugglerStepIds.MechSearching]   = MechSearchingStep;
		_initializers[SmugglerStepIds.WeaponSearching] = WeaponSearchingStep;
		_initializers[SmugglerStepIds.FoundMech]       = MechFound;
		_initializers[SmugglerStepIds.FoundWeapon]     = WeaponFound;
		_initializers[SmugglerStepIds.OpenedMech]      = MechOpened;
		_initializers[SmugglerStepIds.OpenedWeapon]    = WeaponOpened;
	}

	private void OnClickButton()
    {
	    Steps.SetActive(true);
		
		GoogleAnalytics.SendEvent("Smuggler", "Show", "Main Window", 0);

	    string tutorialKey = "smugglerTutorial";
	
	    // 0 means the tutorial was never shown; the value is set to 1 right after.
	    int tutorial = PlayerPrefs.GetInt(tutorialKey, 0);

	    if (tutorial == 0)
	    {
		    TutorialStep.SetActive(true);

		    // Stores 1 in the SmagglerStep preference.
		    PressMechButton();

		    PlayerPrefs.SetInt(tutorialKey, 1);
	    }
	    else
	    {
		    SyncPlayer player = PlayerIONetwork.Instance.Player;

			// Runs the initializer for the saved step, which activates the matching panel.
			_initializers[player.SmugglerStepId]();

		    Debug.Log("Smuggler Step: " + player.SmugglerStepId);
		    Debug.Log(_initializers[player.SmugglerStepId]);
	    }
    }

    private int GetSmagglerStep()
    {
	    int step = PlayerPrefs.GetInt("SmagglerStep", 0);
	
	    return step;
    }
	
	private void SetSmagglerStep(int step)
	{
		PlayerPrefs.SetInt("SmagglerStep", step);
	}
	
	private void SetSmugglerStep(string id)
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		player.SmugglerStepId = id;
		
		player.SaveToDb();
	}
		
	private string GetSmugglerStep()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		return player.SmugglerStepId;
	}

	private void PressWeaponButton()
	{
		SetSmagglerStep(2);
	}

	private void PressMechButton()
	{
		SetSmagglerStep(1);
	}

	private void DefaultStep()
	{
		Default.SetActive(true);
	}
	
	private void MechSearchingStep()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		TimeSpan timeFrom = DateTime.Now - player.DateBuySmuggler;
		
		// A cleared date or 8 elapsed hours means the search is done. For example, a search
		// started 9 hours ago gives 9 h >= 8 h, so the FoundMech step is saved and the offer is
		// shown unopened.
		if (player.DateBuySmuggler == System.DateTime.MinValue || timeFrom >= PeriodBuy.GetPeriod)
		{
			player.SmugglerStepId = SmugglerStepIds.FoundMech;

			player.SaveToDb();
			
			StepMechFound.Init(false);
		}
		else
		{
			StepMechSearching.SetActive(true);
		}
	}
	
	private void WeaponSearchingStep()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		TimeSpan timeFrom = DateTime.Now - player.DateBuySmuggler;
		
		// Uses the same 8 hour PeriodBuy length as the mech search.
		if (player.DateBuySmuggler == System.DateTime.MinValue || timeFrom >= PeriodBuy.GetPeriod)
		{
			player.SmugglerStepId = SmugglerStepIds.FoundWeapon;

			player.SaveToDb();
			
			StepWeaponFound.Init(false);
		}
		else
		{
			StepWeaponSearching.SetActive(true);
		}
	}
	
	private void MechFound()
	{
		StepMechFound.Init(false);
	}
	
	private void WeaponFound()
	{
		StepWeaponFound.Init(false);
	}

	private void MechOpened()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
	
		TimeSpan timeFrom = DateTime.Now - player.DateBuySmuggler;
		
		// Past the 24 hour window, or with a cleared date, the offer has lapsed and the step goes
		// back to Default; otherwise the offer is restored with its box opened.
		if (player.DateBuySmuggler == System.DateTime.MinValue || timeFrom >= FoundNewMech.GetPeriod)
		{
			player.SmugglerStepId = SmugglerStepIds.Default;

			player.SaveToDb();
			
			Default.SetActive(true);
		}
		else
		{
			StepMechFound.Init(true);
		}
	}
	
	private void WeaponOpened()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
	
		TimeSpan timeFrom = DateTime.Now - player.DateBuySmuggler;
		
		if (player.DateBuySmuggler == System.DateTime.MinValue || timeFrom >= FoundNewWeapon.GetPeriod)
		{
			player.SmugglerStepId = SmugglerStepIds.Default;
		
			player.SaveToDb();
			
			Default.SetActive(true);
		}
		else
		{
			StepWeaponFound.Init(true);
		}
	}
}
