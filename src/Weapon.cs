/*
 * Base for weapon components. Init loads the weapon model from an asset bundle, paints it with the
 * skin and parents it under the child named Mesh with an identity local transform. It then stores
 * the owner and slot, lets the subclass Initialize and subscribes to weaponShoot and weaponStope.
 * Shoot and stop events are forwarded to StartShooting or StopShooting only when both owner ID and
 * slot match. OnDestroy unsubscribes and then calls OnWeaponDestroy.
 */
using UnityEngine;
using System;

public abstract class Weapon : MonoBehaviour
{
    public BattlePlayer Owner;
    
    public int Slot;

    public abstract WeaponType WeaponType
    {
        get;
    }

    public abstract void OnHit(EventArgs eventArgs);

    protected abstract void StartShooting(EventArgs args);

    protected abstract void StopShooting(EventArgs args);

    protected abstract void Initialize(WeaponContext weaponItem, GameObject weaponModel);

    protected abstract void OnWeaponDestroy();

    public void Init(WeaponContext weaponItem, BattlePlayer owner, int slot, string skinId)
    {
        GameObject weaponModel = Instantiate(AssetBundleManager.LoadAsset<UnityEngine.Object>(weaponItem.MeshPath)) as GameObject;

        RobotConstructor.PaintWeapon(skinId, weaponItem, weaponModel.transform);

        Transform mesh = transform.Search("Mesh");

        weaponModel.transform.parent = mesh;
        weaponModel.transform.localPosition = Vector3.zero;
        weaponModel.transform.localRotation = Quaternion.identity;
        weaponModel.transform.localScale = Vector3.one;
        Owner = owner;
        Slot = slot;

        // Initialize runs after Owner and Slot are set and before the event subscriptions, so no
        // shoot events reach the subclass until it returns.
        Initialize(weaponItem, weaponModel);

        EventDispatcher.Instance.AddEventHandler("weaponShoot", OnStartShoot);
        // The event name must match exactly the one used by dispatchers and by the removal in
        // OnDestroy.
        EventDispatcher.Instance.AddEventHandler("weaponStope", OnStopShooting);
    }

    public void OnStartShoot(EventArgs eventArgs)
    {
        // An argument of another type makes args null, and the next line then throws.
        WeaponShootEventArgs args = eventArgs as WeaponShootEventArgs;

        if (args.GetOwnerId() == Owner.PlayerID && args.GetSlot() == Slot)
        {
            StartShooting(eventArgs);
        }
    }

    public void OnStopShooting(EventArgs eventArgs)
    {
        WeaponShootEventArgs args = eventArgs as WeaponShootEventArgs;

        if (args.GetOwnerId() == Owner.PlayerID && args.GetSlot() == Slot)
        {
            StopShooting(eventArgs);
        }
    }

    private void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponShoot", OnStartShoot);
        EventDispatcher.Instance.RemoveEventHandler("weaponStope", OnStopShooting);

        Debug.Log("WEAPON BASE ONDESTROY");

        OnWeaponDestroy();
    }
}
