/*
 * Keeps the main menu smuggler indicator in line with the saved step. Awake maps each step id to
 * an initializer that sets icon and timer visibility, and to an updater that runs every frame.
 * Update polls the player's step each frame and reruns the initializer when it changes. The timer
 * updaters show the remaining time and, once it goes negative, advance the step (search to found,
 * opened to default) and save; the next frame's poll then picks up the change.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Network;

using UnityEngine;

public class ShowTimerMainMenu : MonoBehaviour
{
	public UILabel Time;

	public GameObject TimerGroup;

	public GameObject IconSearch;
	
	public GameObject IconReady;
	
	private int _typeSmaggler;

	private delegate void StepInit();
	
	private delegate void StepUpdate();
	
	/// <summary>
	/// Both tables must hold every id the player's step can take; an unknown id makes the indexer
	/// throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, StepInit> _initializers = new Dictionary<string, StepInit>();
	
	private Dictionary<string, StepUpdate> _updaters = new Dictionary<string, StepUpdate>();

	private string _currentStep = SmugglerStepIds.Default;
	
	private void Awake()
	{
		_initializers[SmugglerStepIds.Default]         = DefaultInit;
		_initializers[SmugglerStepIds.MechSearching]   = SearchingMechInit;
		_initializers[SmugglerStepIds.WeaponSearching] = SearchingWeaponInit;
		_initializers[SmugglerStepIds.FoundMech]       = FoundMechInit;
		_initializers[SmugglerStepIds.FoundWeapon]     = FoundWeaponInit;
		_initializers[SmugglerStepIds.OpenedMech]      = OpenedMechInit;
		_initializers[SmugglerStepIds.OpenedWeapon]    = OpenedWeaponInit;

		_updaters[SmugglerStepIds.Default]         = NoTimerUpdate;
		_updaters[SmugglerStepIds.MechSearching]   = MechSearchingTimerUpdate;
		_updaters[SmugglerStepIds.WeaponSearching] = WeaponSearchingTimerUpdate;
		_updaters[SmugglerStepIds.FoundMech]       = NoTimerUpdate;
		_updaters[SmugglerStepIds.FoundWeapon]     = NoTimerUpdate;
		_updaters[SmugglerStepIds.OpenedMech]      = MechOpenedTimerUpdate;
		_updaters[SmugglerStepIds.OpenedWeapon]    = WeaponOpenedTimerUpdate;
	}
	
	/// <summary>
	/// Awake has already filled the tables, so this syncs to the saved step without waiting for a
	/// change.
	/// </summary>
	private void OnEnable()
	{
		_currentStep = PlayerIONetwork.Instance.Player.SmugglerStepId;
		
		_initializers[_currentStep]();
	}
	
	private void Update()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		// Step changes made elsewhere, or by an updater on a previous frame, show up here.
		if (PlayerIONetwork.Instance.Player.SmugglerStepId != _currentStep)
		{
			_currentStep = PlayerIONetwork.Instance.Player.SmugglerStepId;
			
			_initializers[_currentStep]();
		}
		
		_updaters[_currentStep]();
	}

	private void DefaultInit()
	{
		SetActiveObject(false, false, false);
	}
	
	/// <summary>
	/// Searching shows the search icon and the timer.
	/// </summary>
	private void SearchingMechInit()
	{
		SetActiveObject(true, false, true);
	}
	
	private void SearchingWeaponInit()
	{
		SetActiveObject(true, false, true);
	}
	
	/// <summary>
	/// Found shows the ready icon only, with no timer.
	/// </summary>
	private void FoundMechInit()
	{
		SetActiveObject(false, true, false);
	}
	
	private void FoundWeaponInit()
	{
		SetActiveObject(false, true, false);
	}
	
	/// <summary>
	/// Opened shows the ready icon plus the remaining purchase window.
	/// </summary>
	private void OpenedMechInit()
	{
		SetActiveObject(false, true, true);
	}
	
	private void OpenedWeaponInit()
	{
		SetActiveObject(false, true, true);
	}
	
	/// <summary>
	/// Counts down the 24 hour FoundNewMech window; once the span is negative the step returns to
	/// Default.
	/// </summary>
	private void MechOpenedTimerUpdate()
	{
		TimeSpan currentPeriod = FoundNewMech.GetCurrentPeriod();

		SetStringTime(currentPeriod);

		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		if (currentPeriod < TimeSpan.Zero)
		{
			player.SmugglerStepId = SmugglerStepIds.Default;
			player.SaveToDb();
		}
	}
	
	private void WeaponOpenedTimerUpdate()
	{
		TimeSpan currentPeriod = FoundNewWeapon.GetCurrentPeriod();

		SetStringTime(currentPeriod);

		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		if (currentPeriod < TimeSpan.Zero)
		{
			player.SmugglerStepId = SmugglerStepIds.Default;
			player.SaveToDb();
		}
	}

	/// <summary>
	/// Counts down the 8 hour search; once the span is negative the step becomes FoundMech.
	/// </summary>
	private void MechSearchingTimerUpdate()
	{
		TimeSpan currentPeriod = PeriodBuy.GetCurrentPeriod();
		
		SetStringTime(currentPeriod);
		
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		if (currentPeriod < TimeSpan.Zero)
		{
			player.SmugglerStepId = SmugglerStepIds.FoundMech;
			player.SaveToDb();
		}
	}
	
	private void WeaponSearchingTimerUpdate()
	{
		TimeSpan currentPeriod = PeriodBuyWeapon.GetCurrentPeriod();

		SetStringTime(currentPeriod);

		SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		if (currentPeriod < TimeSpan.Zero)
		{
			player.SmugglerStepId = SmugglerStepIds.FoundWeapon;
			player.SaveToDb();
		}
	}
	
	private void NoTimerUpdate()
	{}

	/// <summary>
	/// The arguments map to the search icon, the ready icon and the timer group.
	/// </summary>
	private void SetActiveObject(bool _search, bool _ready, bool _time)
	{
		IconSearch.SetActive(_search);
		IconReady.SetActive(_ready);
		TimerGroup.SetActive(_time);
	}
	
	private void SetStringTime(TimeSpan currentPeriod)
	{
		// Negative spans are skipped, so the label keeps its last value until the step changes.
		if (currentPeriod < TimeSpan.Zero)
			return;
		
		Time.text = string.Format("{0}:{1}:{2}", (currentPeriod.Hours < 10 ? "0" : string.Empty)+currentPeriod.Hours,
				                                 (currentPeriod.Minutes < 10 ? "0" : string.Empty)+currentPeriod.Minutes,
				                                 (currentPeriod.Seconds < 10 ? "0" : string.Empty)+currentPeriod.Seconds);
	}
}
