/*
 * Keeps one player's GameWeapons keyed by slot number and relays input and network events to them.
 * AddEventHandlers must be called before it receives weaponShoot, weaponStope and stopAllWeapons.
 * For shoot and stop events whose owner ID matches this player, it sends StartShootingMessage or
 * EndShootingMessage through the fight room messenger when one exists. Update ticks every stored
 * weapon, and the per-slot methods look up the weapon and call it directly.
 */
using System;
using System.Collections.Generic;

public class WeaponManager : IEventListener
{
    private BattlePlayer _owner;

    /// <summary>
    /// One weapon per slot key; Add overwrites whatever is already in that slot.
    /// </summary>
    private Dictionary<int, GameWeapon> _weapons = new Dictionary<int, GameWeapon>();

    public WeaponManager(BattlePlayer owner)
    {
        _owner = owner;
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("weaponShoot", OnWeaponShoot);
        EventDispatcher.Instance.AddEventHandler("weaponStope", OnWeaponStop);
        EventDispatcher.Instance.AddEventHandler("stopAllWeapons", OnStopAllWeapons);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponShoot", OnWeaponShoot);
        EventDispatcher.Instance.RemoveEventHandler("weaponStope", OnWeaponStop);
        EventDispatcher.Instance.RemoveEventHandler("stopAllWeapons", OnStopAllWeapons);
    }

    #region EventHandlers
    public void OnWeaponShoot(EventArgs args)
    {
        WeaponShootEventArgs shootArgs = args as WeaponShootEventArgs;

        if (shootArgs.GetOwnerId() == _owner.PlayerID)
        {
            if (PlayerIONetwork.Instance.FightRoomMessenger != null)
            {
                // Both user ID arguments come from the local PlayerIO player, not from the event;
                // only the slot is taken from the args.
                PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(new StartShootingMessage(
                    PlayerIONetwork.Instance.Player.ConnectUserId,
                    PlayerIONetwork.Instance.Player.ConnectUserId,
                    shootArgs.GetSlot()));
            }
        }
    }
    public void OnWeaponStop(EventArgs args)
    {
        WeaponShootEventArgs shootArgs = args as WeaponShootEventArgs;
        
        if (shootArgs.GetOwnerId() == _owner.PlayerID)
        {
            if (PlayerIONetwork.Instance.FightRoomMessenger != null)
            {
                // Unlike the start message, the stop message takes the slot cast to WeaponSlot.
                PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(new EndShootingMessage(
                    PlayerIONetwork.Instance.Player.ConnectUserId,
                    PlayerIONetwork.Instance.Player.ConnectUserId,
                    (WeaponSlot)shootArgs.GetSlot()));
            }
        }
    }
    public void OnStopAllWeapons(EventArgs args)
    {
        // Slots 0 and 1 must both be filled; a missing key throws KeyNotFoundException.
        _weapons[0].Stop();
        _weapons[1].Stop();
    }
    #endregion EventHandlers

    public void Add(GameWeapon weapon, WeaponSlot slot)
    {
        _weapons[(int)slot] = weapon;
        // Slot and Owner are written onto the weapon so they match the key it is stored under.
        weapon.Slot = (int)slot;
        weapon.Owner = _owner;
    }

    public bool HasWeaponInSlot(int slot)
    {
        return _weapons.ContainsKey(slot);
    }

    public GameWeapon GetWeaponInSlot(int slot)
    {
        if (HasWeaponInSlot(slot))
        {
            return _weapons[slot];
        }

        // Returns null for an empty slot, so the direct calls below throw NullReferenceException
        // when they are given an unfilled slot.
        return null;
    }

    public void Update()
    {
        foreach (GameWeapon weapon in _weapons.Values)
        {
            weapon.Update();
        }
    }

    public void OnPress(int slot)
    {
        GetWeaponInSlot(slot).OnPress();
    }

    public void OnRelease(int slot)
    {
        GetWeaponInSlot(slot).OnRelease();
    }

    public void OnRestore(WeaponSlot slot)
    {
        GetWeaponInSlot((int)slot).OnRestore();
    }

    public void BlockWeapon(int slot)
    {
        GetWeaponInSlot(slot).OnBlock();
    }

    public void UnBlockWeapon(int slot)
    {
        GetWeaponInSlot(slot).OnUnBlock();
    }
}
