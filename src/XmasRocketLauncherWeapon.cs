/*
 * Rocket launcher weapon that fires one pooled rocket per StartShooting and then hides its model.
 * The rocket is aimed at the last crosshair point when one was found. Initialize subscribes to
 * rocket hits, crosshair updates and icon status changes, and OnWeaponDestroy unsubscribes. A hit
 * from one of its own rockets spawns the Explosion prefab at the hit point and plays the impact
 * sound. A status event for its slot shows the model when the status is zero and hides it
 * otherwise.
 */
using UnityEngine;
using System;

public class XmasRocketLauncherWeapon : Weapon
{
    public Transform SpawnPosition;

    public Projectile Rocket;

    public GameObject Explosion;

    public AudioSource AudioSource;

    private bool _foundCrosshair;

    private Vector3 _crossHairIn3dSpace;

    private GameObject _weaponModel;

    protected override void Initialize(WeaponContext weaponItem, GameObject weaponModel)
    {
        _weaponModel = weaponModel;

        // Rockets spawn from the weapon model's own transform, replacing any SpawnPosition
        // assigned in the inspector.
        SpawnPosition = _weaponModel.transform;

        // When no AudioSource is assigned, the component's own audio source is used if there is
        // one.
        if (!AudioSource && audio)
        {
            AudioSource = audio;
        }

        AddEventHandlers();
    }

    /// <summary>
    /// Reacts to the "playerRocketsHit" dispatches of rockets that this launcher fired; args must be
    /// ProjectileHitEventArgs or the cast yields null and the Projectile access throws.
    /// </summary>
    public override void OnHit(EventArgs eventArgs)
    {
        ProjectileHitEventArgs args = eventArgs as ProjectileHitEventArgs;

        // Only rockets tagged with this launcher in StartShooting get past this check.
        if (args.Projectile.Weapon != this)
        {
            return;
        }

        // The explosion takes the rotation of the object that was hit, not of the rocket.
        ObjectPoolSpawner.Spawn(
            Explosion,
            args.RaycastHit.point,
            args.RaycastHit.transform.rotation);

        PlayHitSound();
    }

    protected override void StartShooting(EventArgs args)
    {
        Quaternion sparksRotation = SpawnPosition.rotation;

        // Without a found crosshair point the rocket simply uses the spawn transform's rotation.
        if (_foundCrosshair)
        {
            Vector3 directionToCrosshair = _crossHairIn3dSpace - SpawnPosition.position;

            directionToCrosshair.Normalize();

            // Faces the rocket toward the crosshair point, keeping world up as the up reference.
            sparksRotation = Quaternion.LookRotation(directionToCrosshair, Vector3.up);
        }

        GameObject rocket = (GameObject)ObjectPoolSpawner.Spawn(
            Rocket.gameObject,
            SpawnPosition.position,
			sparksRotation);

        // Tagging the rocket with this launcher is what lets OnHit filter hits; the spawned object
        // needs a MissleProjectile component.
        rocket.GetComponent<MissleProjectile>().Weapon = this;

        PlayLaunchSound();

        EventDispatcher.Instance.Dispatch("rocketLauncherShoot", new EventArgs());

        // The model stays hidden until a status event for this slot reports status zero.
        _weaponModel.SetActive(false);
    }

    protected override void StopShooting(EventArgs args)
    {
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerRocketsHit", OnHit);
        EventDispatcher.Instance.AddEventHandler("crosshair3dpoint", OnCrosshair);
        EventDispatcher.Instance.AddEventHandler("weaponChangedIconStatus", OnChangedStatus);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerRocketsHit", OnHit);
        EventDispatcher.Instance.RemoveEventHandler("crosshair3dpoint", OnCrosshair);
        EventDispatcher.Instance.RemoveEventHandler("weaponChangedIconStatus", OnChangedStatus);
    }

    private void PlayHitSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs((int)BattleSound.RocketImpact, AudioSource));
    }

    private void PlayLaunchSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs((int)BattleSound.RocketLaunch, AudioSource));
    }

    #region EventHandlers

    protected override void OnWeaponDestroy()
    {
        RemoveEventHandlers();
    }

    private void OnCrosshair(EventArgs args)
    {
        Crosshair3dPointEventArgs crosshairArgs = args as Crosshair3dPointEventArgs;

        // Crosshair points are stored only for a directly controlled owner; otherwise the fields
        // keep earlier values, which start out as not found.
        if (Owner.Behavior is DirectControlBehavior)
        {
            _foundCrosshair = crosshairArgs.Found;
            _crossHairIn3dSpace = crosshairArgs.Point;
        }
    }

    private void OnChangedStatus(EventArgs args)
    {
        WeaponIconStatusEventArgs statusArgs = args as WeaponIconStatusEventArgs;

        if (Slot != statusArgs.GetSlot()) return;

        // Status zero means ready, so the model is shown; any other status hides it.
        if (statusArgs.GetStatus() == 0)
        {
            _weaponModel.SetActive(true);
        }
        else
        {
            _weaponModel.SetActive(false);
        }
    }

    #endregion

    public override WeaponType WeaponType
    {
        get
        {
            return WeaponType.RocketLauncher;
        }
    }
}
