/*
 * Grants the player hard currency equal to their restore-press count, shows the amount, flags the
 * replenish as done and saves the player.
 */
using UnityEngine;
using Assets.Scripts.Network;

public class ReplenishPopup : MonoBehaviour {
	public UILabel Message;
	public UILabel Value;
	
	public void Init () {
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		int hardCurrencyGain = player.RestorePressedCount;
		Message.text = string.Format(StringLocalization.Instance.Get("replenish-popup-message"), hardCurrencyGain);
		Value.text = hardCurrencyGain.ToString();
		player.HardCurrency += hardCurrencyGain;
		player.ReplenishHardCurrencyDone = true;
		player.SaveToDb();
	}
	
	/// <summary>
	/// Only deactivates the object, so the popup stays in the scene and can be shown again.
	/// </summary>
	private void OnClose() {
		this.gameObject.SetActive(false);
	}
}
