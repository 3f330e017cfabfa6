/*
 * Behavior for the locally controlled player: it owns a WeaponManager, forwards per-frame updates
 * to it and reacts to dispatcher events. When this player's equipment arrives it builds game
 * weapons for the left and right slots, then stops listening for equipment. Health changes for
 * this player are re-dispatched as "playerHealthChanged", and block or unblock events go to the
 * weapon manager. Handlers are added in the constructor and are removed through
 * RemoveEventHandlers.
 */
using Assets.Scripts.Network;
using System;
using UnityEngine;

public class DirectControlBehavior : IBehavior, IEventListener
{
	public WeaponManager WeaponManager;

	public DirectControlBehavior(BattlePlayer player)
	{
		Player = player;
		WeaponManager = new WeaponManager(player);
		AddEventHandlers();
	}

	/// <summary>
	/// Equipment for other players is ignored. After the first match the handler unsubscribes
	/// itself, so weapons are added once. args must be an EquipmentResponseEventArgs, otherwise the
	/// as-cast gives null and reading its ID throws.
	/// </summary>
	private void OnEquipmentResponse(EventArgs args)
	{
		EquipmentResponseEventArgs responseArgs = args as EquipmentResponseEventArgs;
		if (responseArgs.ConnectUserId == Player.PlayerID)
		{
			var mech = responseArgs.MechContext;
			WeaponContext leftWeaponContext = mech.Weapons[mech.LeftWeaponIndex];
			WeaponContext rightWeaponContext = mech.Weapons[mech.RightWeaponIndex];

			GameWeapon leftWeapon = CreateGameWeapon(leftWeaponContext);
			WeaponManager.Add(leftWeapon, WeaponSlot.Left);

			GameWeapon rightWeapon = CreateGameWeapon(rightWeaponContext);
			WeaponManager.Add(rightWeapon, WeaponSlot.Right);

			EventDispatcher.Instance.RemoveEventHandler("equipmentReceived", OnEquipmentResponse);
		}
	}

	#region IBehavior Members

	public void Update()
	{
		WeaponManager.Update();
	}

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("equipmentReceived", OnEquipmentResponse);
		EventDispatcher.Instance.AddEventHandler("healthChanged", OnHealthChanged);
		EventDispatcher.Instance.AddEventHandler("blockWeapon", OnWeaponBlock);
		EventDispatcher.Instance.AddEventHandler("unblockWeapon", OnWeaponUnblock);
		WeaponManager.AddEventHandlers();
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("equipmentReceived", OnEquipmentResponse);
		EventDispatcher.Instance.RemoveEventHandler("healthChanged", OnHealthChanged);
		EventDispatcher.Instance.RemoveEventHandler("blockWeapon", OnWeaponBlock);
		EventDispatcher.Instance.RemoveEventHandler("unblockWeapon", OnWeaponUnblock);
		WeaponManager.RemoveEventHandlers();
	}

	public BattlePlayer Player { get; private set; }

	#endregion

	/// <summary>
	/// Weapon types are compared as ints. Any type not matched below returns null, and that null is
	/// what WeaponManager.Add receives.
	/// </summary>
	private GameWeapon CreateGameWeapon(WeaponContext context)
	{
		GameWeapon gameWeapon = null;

		switch (context.Type)
		{
			case (int)WeaponType.MachineGun:
				gameWeapon = new MachineGunGameWeapon(context);
				break;
			case (int)WeaponType.Cannon:
				gameWeapon = new CannonGameWeapon(context);
				break;
			case (int)WeaponType.RocketLauncher:
				gameWeapon = new RocketLauncherGameWeapon(context);
				break;
		}

		return gameWeapon;
	}

	public void OnHealthChanged(EventArgs args)
	{
		var hargs = args as HealthChangedEventArgs;
		if (hargs.ConnectUserId == Player.PlayerID)
		{
			EventDispatcher.Instance.Dispatch("playerHealthChanged", args);
		}
	}

	/// <summary>
	/// Block and unblock events are not filtered by player ID, unlike equipment and health events.
	/// </summary>
	private void OnWeaponBlock(EventArgs args)
	{
		var blockArgs = args as BlockWeaponEventArgs;
		WeaponManager.BlockWeapon(blockArgs.Slot);
	}

	private void OnWeaponUnblock(EventArgs args)
	{
		var blockArgs = args as BlockWeaponEventArgs;
		WeaponManager.UnBlockWeapon(blockArgs.Slot);
	}
}
