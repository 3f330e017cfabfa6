/*
 * Scene-side cannon effects. When firing ends it dispatches cannonShoot, spawns the muzzle flash
 * and plays the shot sound, and for another player's cannon it also draws a fixed trace. It
 * listens for hit and target-point events from the zooming state and reacts only to those whose
 * owner and slot match this instance, with sparks and a hit sound or a trace to the real target.
 */
using System;
using UnityEngine;

public class CannonWeapon : Weapon
{
    public GameObject Muzzle;
    public GameObject Sparks;

    /// <summary>
    /// Replaced in Initialize by the SpawnerLocation transform from the weapon model; muzzle flash
    /// and traces start here.
    /// </summary>
    public Transform SpawnPosition;
    public AudioSource AudioSource;

    public override WeaponType WeaponType
    {
        get { return WeaponType.Cannon; }
    }
    protected override void OnWeaponDestroy()
    {
        RemoveEventHandlers();
    }

    public override void OnHit(EventArgs eventArgs)
    {

    }


    /// <summary>
    /// Every cannon instance receives this event. Only the instance whose owner and slot match
    /// spawns sparks and plays the sound.
    /// </summary>
    private void OnPlayerCannonHit(EventArgs args)
    {
        PlayerCannonHitEventArgs e = args as PlayerCannonHitEventArgs;
        if (e.Weapon.Owner.PlayerID == Owner.PlayerID && e.Weapon.Slot == Slot)
        {

            Debug.Log("PlayerCannonHit slot=" + e.Weapon.Slot);

            ObjectPoolSpawner.Spawn(Sparks.gameObject, e.Raycast.point, Quaternion.LookRotation(e.Raycast.normal));

            PlayCannonHitSound();
        }

    }

    protected override void StartShooting(EventArgs args)
    {
    }

    protected override void StopShooting(EventArgs eventArgs)
    {
        EventDispatcher.Instance.Dispatch("cannonShoot", new EventArgs());

        ObjectPoolSpawner.Spawn(Muzzle.gameObject, SpawnPosition.position, Quaternion.identity);
       
        // A remote owner's trace is drawn here as a straight 100-unit line along the spawn point's
        // forward axis; the local player's trace arrives through OnTargetPoint.
        if (Owner.PlayerID != PlayerIONetwork.Instance.Player.ConnectUserId)
        {
            EventDispatcher.Instance.Dispatch("ShowCannonTrace", new CannonTraceArgs(SpawnPosition.position, (SpawnPosition.position + SpawnPosition.forward * 100.0f)));
        }

        PlayCannonShotSound();


    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerCannonHit", OnPlayerCannonHit);
        EventDispatcher.Instance.AddEventHandler("giveWeaponTargetPointForCannonTrace", OnTargetPoint);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerCannonHit", OnPlayerCannonHit);
        EventDispatcher.Instance.RemoveEventHandler("giveWeaponTargetPointForCannonTrace", OnTargetPoint);
    }

    private void OnTargetPoint(EventArgs args)
    {
        TargetPointEventArgs e = args as TargetPointEventArgs;


        // Listeners for every cannon receive each target point, so owner and slot pick the one
        // weapon that fired.
        if (Owner.PlayerID == e.OwnerId && Slot == e.WeaponSlot)
        {
            EventDispatcher.Instance.Dispatch("ShowCannonTrace", new CannonTraceArgs(SpawnPosition.transform.position, e.TargetPoint));
        }
    }

    protected override void Initialize(WeaponContext weaponItem, GameObject weaponModel)
    {
        // Falls back to the AudioSource on this GameObject when none was assigned.
        if (!AudioSource && audio)
        {
            AudioSource = audio;
        }

        SpawnPosition = weaponModel.transform.Search("SpawnerLocation");

        // Subscribes after SpawnPosition is set, as OnTargetPoint reads it.
        AddEventHandlers();

    }

    private void PlayCannonHitSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(3, null));
    }

    private void PlayCannonShotSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(2, AudioSource));
    }
}
