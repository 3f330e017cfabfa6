/*
 * Scene-side machine gun that turns shoot events into bullets. Initialize wires the muzzle flash,
 * the sound source and the dispatcher handlers. StartShooting and StopShooting, filtered by slot,
 * toggle a flag that Update reads to spawn pooled bullets at a fixed rate with random spread,
 * aimed at the player's crosshair when one was reported. OnHit reacts only to this gun's bullets:
 * it spawns sparks and hands the bullet to ObjectPoolSpawner.Destroy. OnWeaponDestroy unregisters
 * the handlers.
 */
using System;
using UnityEngine;

public class MachineGunWeapon : Weapon
{
    private bool _isShooting;
    /// <summary>
    /// Keeps growing while the gun is not shooting, so the first bullet after StartShooting leaves
    /// on the next Update.
    /// </summary>
    private float _sinceLastShootTime;
    private bool _foundCrosshair;
    private Vector3 _crossHairIn3dSpace;
    private bool _isEnemy;

    public GameObject Bullet;
    public GameObject Muzzle;
    public GameObject Sparks;
    public Transform  SpawnPosition;
    public AudioSource AudioSource;
    public float BulletsPerSecond = 1.0f;

	public MachineGunWeapon()
	{
    }

    protected override void OnWeaponDestroy()
    {
        RemoveEventHandlers();
    }

    public override void OnHit(EventArgs eventArgs)
    {
        ProjectileHitEventArgs args = eventArgs as ProjectileHitEventArgs;

        // Every machine gun registers for this event, so only projectiles stamped with this
        // instance in SpawnBullet are handled here.
        if (args.Projectile.Weapon != this)
        {
            return;
        }

        EventDispatcher.Instance.Dispatch("playerMachineGunHit", new PlayerMachineGunHitEventArgs
        {
            Weapon     =  this,
            Projectile =  args.Projectile
        });

        // The sparks face away from the surface along the hit normal.
        ObjectPoolSpawner.Spawn(Sparks.gameObject, args.RaycastHit.point, Quaternion.LookRotation(args.RaycastHit.normal));

        // object removal
        ObjectPoolSpawner.Destroy(args.Projectile.gameObject);
    }

    protected override void StartShooting(EventArgs eventArgs)
    {
        WeaponShootEventArgs args  = eventArgs as WeaponShootEventArgs;

        if (args.GetSlot() != Slot)
        {
            return;
        }

        _isShooting = true;
        int soundType = _isEnemy ? (int)SoundType.EnemyMachineGunShoot : (int)SoundType.PlayerMachineGunShoot;
        EventDispatcher.Instance.Dispatch( "playSound", new SoundEventArgs(soundType, AudioSource) );
    }

    protected override void StopShooting(EventArgs eventArgs)
    {
        WeaponShootEventArgs args = eventArgs as WeaponShootEventArgs;

        if (args.GetSlot() != Slot)
        {
            return;
        }
        Muzzle.GetComponent<animateMuzzleFlash>().gameObject.SetActive(false);
        _isShooting = false;
        AudioSource.Stop();
    }

    protected override void Initialize(WeaponContext weaponItem, GameObject weaponModel)
    {
        SpawnPosition = weaponModel.transform.Search("SpawnerLocation");

        Muzzle = Instantiate(Muzzle) as GameObject;
        Muzzle.transform.parent = SpawnPosition;
        Muzzle.transform.localPosition = Vector3.zero;
        Muzzle.transform.localRotation = Quaternion.identity;
        Muzzle.GetComponent<animateMuzzleFlash>().gameObject.SetActive(false);

        // Any owner not under direct control counts as an enemy, which selects the enemy shoot
        // sound.
        _isEnemy = !(Owner.Behavior is DirectControlBehavior); 

        // Overrides the inspector value; at 15 the interval checked in Update is about 0.067 s.
        BulletsPerSecond = 15.0f;
        if (!AudioSource && audio)
        {
            AudioSource = audio;
        }
        AddEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("projectileHit", OnHit);
        EventDispatcher.Instance.AddEventHandler("crosshair3dpoint", OnCrosshair);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("projectileHit", OnHit);
        EventDispatcher.Instance.RemoveEventHandler("crosshair3dpoint", OnCrosshair);
    }

    public void Update()
    {
        _sinceLastShootTime += Time.deltaTime;

        // The counter resets to 0 rather than subtracting the interval, so firing snaps to whole
        // frames. At 50 fps (0.02 s frames) a bullet leaves every 4th frame, 12.5 per second
        // rather than 15.
        if (_isShooting && _sinceLastShootTime > 1 / BulletsPerSecond)
        {
            EventDispatcher.Instance.Dispatch( "machineGunShott", new EventArgs() ); 

            SpawnBullet();
            _sinceLastShootTime = 0;
        }
    }

    private void SpawnBullet()
    {
        // The spread is a random offset inside a cone, from a polar angle and a radius of up to 3
        // degrees times AimingSupportBoost.
        float maxRandomShootAngleInDegrees = 3.0f * PlayerIONetwork.Instance.Player.AimingSupportBoost;
        float randomPolarCoordAngle = UnityEngine.Random.Range(0.0f, 2.0f * Mathf.PI);
		float randomRadiusCoord = UnityEngine.Random.Range(0.0f, maxRandomShootAngleInDegrees);
		Quaternion shootDirection = SpawnPosition.rotation;

        // Enemy guns never set this flag in OnCrosshair, so they always shoot along
        // SpawnPosition's rotation.
        if (_foundCrosshair)
        {
            Vector3 directionToCrosshair = _crossHairIn3dSpace - SpawnPosition.position;
			directionToCrosshair.Normalize();
        	shootDirection = Quaternion.LookRotation(directionToCrosshair, Vector3.up);
        }
        // Radius r at angle θ becomes pitch r·cosθ and yaw r·sinθ: r = 2 and θ = π/2 give 0 pitch
        // and 2 yaw. A uniform radius favours shots near the centre, and the z term only rolls the
        // bullet.
        GameObject spawnedBullet = ObjectPoolSpawner.Spawn(Bullet, 
                                                           SpawnPosition.position, 
                                                           shootDirection 
                                                           * Quaternion.Euler(new Vector3(randomRadiusCoord * (float)Math.Cos(randomPolarCoordAngle),
                                                                                         randomRadiusCoord * (float)Math.Sin(randomPolarCoordAngle),
                                                                                         UnityEngine.Random.Range(0.0f, 180.0f))));

		Projectile projectile = spawnedBullet.GetComponent<Projectile>();
        projectile.Weapon = this;

        // spawn muzzle
        Muzzle.GetComponent<animateMuzzleFlash>().gameObject.SetActive(true);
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
        get { return WeaponType.MachineGun; }
    }
}
