/*
 * Scene-side rocket launcher. Each StartShooting call spawns one pooled rocket at the spawn point,
 * aimed at the reported crosshair point for a player-controlled owner, then plays the launch sound
 * and dispatches "rocketLauncherShoot". Hits by its own rockets, matched through the Weapon field
 * set at spawn, spawn an explosion and play the hit sound. Initialize registers the handlers and
 * OnWeaponDestroy removes them.
 */
using System;
using UnityEngine;

public class RocketLauncherWeapon : Weapon
{
    public Transform SpawnPosition;
    public Projectile Rocket;
    public GameObject Explosion;
    public AudioSource AudioSource;
    private bool _foundCrosshair;
    private Vector3 _crossHairIn3dSpace;

	public RocketLauncherWeapon()
	{
    }	

    /// <summary>
    /// Reacts only to the hits of rockets that this launcher fired.
    /// </summary>
    public override void OnHit(EventArgs eventArgs)
    {
        ProjectileHitEventArgs args = eventArgs as ProjectileHitEventArgs;
        if (args.Projectile.Weapon != this)
            return;
        // The explosion takes the rotation of the transform that was hit, not the surface normal.
        ObjectPoolSpawner.Spawn(Explosion, args.RaycastHit.point, args.RaycastHit.transform.rotation);
        PlayHitSound();
    }

    protected override void StartShooting(EventArgs args)
    {
        Quaternion rocketRotation = SpawnPosition.rotation;
        // Set only for owners under direct control, so other owners fire along SpawnPosition's
        // rotation.
        if (_foundCrosshair)
        {
            Vector3 directionToCrosshair = _crossHairIn3dSpace - SpawnPosition.position;
            directionToCrosshair.Normalize();
            rocketRotation = Quaternion.LookRotation(directionToCrosshair, Vector3.up);                
        }
        
        GameObject spawnedRocket = ObjectPoolSpawner.Spawn(Rocket.gameObject, SpawnPosition.position, rocketRotation);
        // Stamping the rocket lets OnHit tell this launcher's rockets from other launchers'
        // rockets.
        spawnedRocket.GetComponent<MissleProjectile>().Weapon = this;
        PlayLaunchSound();
        
        EventDispatcher.Instance.Dispatch("rocketLauncherShoot", new EventArgs());
    }

    /// <summary>
    /// Nothing to stop, since each StartShooting is a single launch.
    /// </summary>
    protected override void StopShooting(EventArgs args)
    {
    }

    protected override void Initialize(WeaponContext weaponItem, GameObject weaponModel)
    {
        SpawnPosition = weaponModel.transform.Search("SpawnerLocation");
        // Falls back to the component's legacy audio property when no AudioSource was assigned;
        // both sounds play through it.
        if (!AudioSource && audio)
        {
            AudioSource = audio;
        }
        AddEventHandlers();
    }

    public void AddEventHandlers()
    {
        // Listens on "playerRocketsHit", not the machine gun's "projectileHit".
        EventDispatcher.Instance.AddEventHandler("playerRocketsHit", OnHit);
        EventDispatcher.Instance.AddEventHandler("crosshair3dpoint", OnCrosshair);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerRocketsHit", OnHit);
        EventDispatcher.Instance.RemoveEventHandler("crosshair3dpoint", OnCrosshair);
    }

    private void PlayHitSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs((int)SoundType.RocketHit, AudioSource));
    }

    private void PlayLaunchSound()
    {
        EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs((int)SoundType.RocketLaunch, AudioSource));
    }

    protected override void OnWeaponDestroy()
    {
        RemoveEventHandlers();
    }

    private void OnCrosshair(EventArgs args)
    {
        Crosshair3dPointEventArgs crosshair3dPointEventArgs = args as Crosshair3dPointEventArgs;

        // only update crosshair for players.
        if (Owner.Behavior is DirectControlBehavior)
        {
            _foundCrosshair = crosshair3dPointEventArgs.Found;
            _crossHairIn3dSpace = crosshair3dPointEventArgs.Point;           
        }
    }

    public override WeaponType WeaponType
    {
        get { return WeaponType.RocketLauncher; }
    }
}
