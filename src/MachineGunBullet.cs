/*
 * Moves a pooled bullet straight forward each frame and returns it to the pool once its lifetime
 * or remaining travel distance runs out. After the expiry check it casts a ray one frame's step
 * ahead. A hit on a non-trigger collider dispatches a projectileHit event carrying this bullet and
 * the hit, plus a playSound event with a randomly chosen impact sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class MachineGunBullet : Projectile
{
    public float Speed = 10.0f;

    public float LifeTime = 2.0f;

    public float MaxDistance = 10000.0f;

    public Transform Sparks;

    private Transform _thisTransform;

    private float _creationTime;

    private List<BattleSound> HitSounds =

        new List<BattleSound>
        {
            BattleSound.MachineGunImpact1,
            BattleSound.MachineGunImpact2,
            BattleSound.MachineGunImpact3,
            BattleSound.MachineGunImpact4,
            BattleSound.MachineGunImpact5
        };

    public void OnEnable()
    {
        _thisTransform = transform;

        _creationTime = Time.time;

        // OnEnable runs on every reuse from the pool, so the travel budget is reset to 200 each
        // time, overriding any inspector value.
        MaxDistance = 200.0f;
    }

    public void Update()
    {
        _thisTransform.position += _thisTransform.forward * Speed * Time.deltaTime;

        // MaxDistance counts down the distance still allowed; below zero the bullet is despawned.
        MaxDistance -= Speed * Time.deltaTime;

        if (Time.time > _creationTime + LifeTime || MaxDistance < 0)
        {
            ObjectPoolSpawner.Destroy(gameObject);

            return;
        }

        RaycastHit collision;

        // The ray starts from the already moved position and is as long as one frame's step.
        if (Physics.Raycast(transform.position, transform.forward, out collision, Speed * Time.deltaTime))
        {
            if (!collision.collider.isTrigger)
            {
                ProjectileHitEventArgs projectileHitEventArgs = new ProjectileHitEventArgs();

                projectileHitEventArgs.Projectile = this;
                projectileHitEventArgs.RaycastHit = collision;

                EventDispatcher.Instance.Dispatch("projectileHit", projectileHitEventArgs);

                // The int overload of Random.Range excludes the max, so the index is 0 to 4 and
                // each of the five sounds can be picked.
                EventDispatcher.Instance.Dispatch("playSound", 
                new SoundEventArgs((int)HitSounds[Random.Range(0, HitSounds.Count)], null));
                
            }
        }
    }
}
