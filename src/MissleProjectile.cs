/*
 * Flies a pooled rocket forward with rising speed and attaches a pooled particle trail when
 * enabled. It ends the rocket after four seconds or on its first raycast hit. A hit dispatches
 * playerRocketsHit, marking a collider tagged AreaNearEnemyRobot as near damage, then returns the
 * rocket to the pool.
 */
using UnityEngine;

public class MissleProjectile : Projectile
{
	private float _speed;

	private Transform _trail;

	public GameObject TrailPrefab;

	public PlaySound HitSound;

	private float _acceleration = 50f;

	private float _remainingLifeTime = 4f;

	/// <summary>
	/// Runs on every reuse from the pool, so lifetime and speed are reset here.
	/// </summary>
	public void OnEnable()
	{
		GameObject gameObject = ObjectPoolSpawner.Spawn(this.TrailPrefab, base.transform.position, base.transform.rotation);
		gameObject.transform.parent = base.transform;
		gameObject.particleEmitter.emit = true;
		this._trail = gameObject.transform;
		this._remainingLifeTime = 4f;
		this._speed = 0f;
	}

	public void KillRocket()
	{
		if (this._trail != null)
		{
			this._trail.parent = null;
			this._trail.particleEmitter.emit = false;
			// The detached trail stops emitting and is despawned after 5 seconds, which leaves its
			// existing particles in place until then.
			this._trail.GetComponent<TimedSpawnDestructor>().SpawnDestroyTimeouted(5f);
			this._trail = null;
		}
		ObjectPoolSpawner.Destroy(base.gameObject);
	}

	private void Update()
	{
		this._remainingLifeTime -= Time.deltaTime;
		// Speed grows by 50 units per second squared up to 1000. Reaching the cap would take 20
		// seconds, so within the 4-second lifetime speed peaks near 200.
		this._speed += this._acceleration * Time.deltaTime;
		if (this._speed > 1000f)
		{
			this._speed = 1000f;
		}
		base.transform.position += base.transform.forward * this._speed * Time.deltaTime;
		if (this._remainingLifeTime < 0f)
		{
			this.KillRocket();
			return;
		}
		RaycastHit raycastHit;
		// The ray reaches twice this frame's travel distance, so colliders just ahead are caught
		// before the rocket passes them; a layer mask of -1 tests all layers.
		if (Physics.Raycast(base.transform.position, base.transform.forward, out raycastHit, this._speed * 2f * Time.deltaTime, -1))
		{
			PlayerRocketHitEventArgs playerRocketHitEventArgs = new PlayerRocketHitEventArgs();
			playerRocketHitEventArgs.Projectile = this;
			playerRocketHitEventArgs.RaycastHit = raycastHit;
			playerRocketHitEventArgs.IsNearDamage = (raycastHit.collider.tag == "AreaNearEnemyRobot");
			EventDispatcher.Instance.Dispatch("playerRocketsHit", playerRocketHitEventArgs);
			this.KillRocket();
		}
	}
}
