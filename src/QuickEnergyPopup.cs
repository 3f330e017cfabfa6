/*
 * Popup that refills energy with hard currency. Buying spends EnergyPackCost, adds EnergyPackCount
 * energy, saves the player and reports the purchase to analytics. If the balance is too low, or
 * More is pressed, the currency panel opens instead. The popup hides itself in every case.
 */
using UnityEngine;
using Assets.Scripts.Network;

public class QuickEnergyPopup : MonoBehaviour
{
	public const int EnergyPackCost = 6;
	public const int EnergyPackCount = 10;

	void OnClose()
	{
		gameObject.SetActive(false);
	}

	void OnBuy()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;

		// A balance of 8 drops to 2 and adds 10 energy; a balance of 5 opens the currency panel.
		if (player.HardCurrency >= EnergyPackCost)
		{
			player.HardCurrency -= EnergyPackCost;
			player.AddEnergy(EnergyPackCount);
			player.SaveToDb();

			GoogleAnalytics.SendEvent("Energy", "Refill", string.Empty, EnergyPackCost);
			OnClose();
		}
		else
		{
			EventDispatcher.Instance.Dispatch("switchPanel",
											  new SwitchPanelEventArgs("CurrencyPanel"));
			OnClose();
		}
	}

	void OnMore()
	{
		EventDispatcher.Instance.Dispatch("switchPanel",
		                                  new SwitchPanelEventArgs("CurrencyPanel"));
		EventDispatcher.Instance.Dispatch("SwitchTabCurrencyPanel", 
										  new SwitchCurrencyPanelTabEventArgs(CurrencyPanelTab.Energy));
		OnClose();
	}
}
