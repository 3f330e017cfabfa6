/*
 * Final battle state. On entry it detaches the field's disconnect handler, so a server drop no
 * longer fires it. It then dispatches events that stop all weapons, zero both reloading bars and
 * hide both restore buttons. After that it waits for the retreat button to close the connection
 * and load the Hangar.
 */
using System;
using UnityEngine;

public class EndBattleState : IBattleFieldState
{
	public EndBattleState(BattleField battleField)
	{
		BattleField = battleField;
	}

	public BattleField BattleField { get; private set; }

	#region IBattleFieldState Members

	/// <summary>
	/// The connection and messenger are disconnected only when a connection exists, and the Hangar
	/// loads either way.
	/// </summary>
	private void OnHangarButtonClick(EventArgs obj)
	{
		if (PlayerIONetwork.Instance.FightRoomConnection != null)
		{
			PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= BattleField.OnFightRoomDisconect;
			PlayerIONetwork.Instance.FightRoomConnection.Disconnect();
			PlayerIONetwork.Instance.FightRoomMessenger.Disconnect();
		}
		AssetBundleManager.LoadScenes("Hangar");
	}

	public void OnEnter()
	{
		if (PlayerIONetwork.Instance.FightRoomConnection != null)
		{
			PlayerIONetwork.Instance.FightRoomConnection.OnDisconnect -= BattleField.OnFightRoomDisconect;
		}
		EventDispatcher.Instance.AddEventHandler("retreatButtonClicked", OnHangarButtonClick);
		EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
		EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
	    EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs(WeaponSlot.Left, 0));
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs(WeaponSlot.Right, 0));
	    EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(0));
        EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(1));
	}

	public void Update()
	{
	}

	/// <summary>
	/// Removes the retreat handler registered on entry, so a later state's button click does not
	/// reach this one.
	/// </summary>
	public void OnExit()
	{
		EventDispatcher.Instance.RemoveEventHandler("retreatButtonClicked", OnHangarButtonClick);
	}

	#endregion
}
