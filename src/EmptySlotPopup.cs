/*
 * Popup for an empty power-up slot that lets the player either go on to a fight or open the
 * power-up panel at the empty slot. Each handler first hides the popup by deactivating its own
 * GameObject. Going on stores a preference, then opens the quick-energy popup when energy is used
 * up or sends the fight event. Going to power-ups switches to the upgrade panel, clears every
 * item, and sends two events naming the slot and its power-up, or null.
 */
using UnityEngine;

public class EmptySlotPopup : MonoBehaviour {

	void OnContinue()
	{
		PlayerPrefs.SetInt("ShowPopupEmptySlot", 5);
		// Saving at once writes the preference to disk now instead of waiting for a later save.
		PlayerPrefs.Save();
		OnCloseClicked();
		// At zero or negative energy no fight event is sent; the quick-energy popup opens instead.
		if (PlayerIONetwork.Instance.Player.Energy <= 0)
		{
			EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.QuickEnergyPopup));
		}
		else
		{
			EventDispatcher.Instance.Dispatch("fightClickedEvent", new FightClickedEventArgs());
		}
	}

	void OnGoToPowerUps()
	{
		OnCloseClicked();

		//Find out which slot is empty.
		int slot = 0;

		var p = PlayerIONetwork.Instance.Player;
		// Slot 1 is checked first, so when both slots are null slot 1 is picked; slot stays 0 only
		// when slot 1 is filled.
		if (p.ChosenPowerUps[1] == null)
		{
			slot = 1;
		}

		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("UpgradePowerUpPanel"));
		EventDispatcher.Instance.Dispatch("powerupDeselectAll", new System.EventArgs());
        // The count check keeps the index in range; a filled slot sends its context, otherwise
        // null goes with the slot number.
        if (PlayerIONetwork.Instance.Player.ChosenPowerUps.Count - 1 >= slot 
            && PlayerIONetwork.Instance.Player.ChosenPowerUps[slot] != null)
		{
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo",
			                                  new PowerUpPanelPowerUpInfo(PlayerIONetwork.Instance.Player.ChosenPowerUps[slot],
			                                                              slot));
			EventDispatcher.Instance.Dispatch("powerUpItemSelectOther",
			                                  new PowerUpPanelPowerUpInfo(PlayerIONetwork.Instance.Player.ChosenPowerUps[slot], slot));
		}
		else
		{
			EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo",
			                                  new PowerUpPanelPowerUpInfo(null, slot));
			EventDispatcher.Instance.Dispatch("powerUpItemSelectOther",
			                                  new PowerUpPanelPowerUpInfo(null, slot));
		}
	}

	void OnCloseClicked()
	{
		gameObject.SetActive(false);
	}
}
