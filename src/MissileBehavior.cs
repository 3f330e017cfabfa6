/*
 * Flies a pooled missile forward and speeds it up each frame. OnEnable spawns a trail from the
 * pool, parents it to the missile, starts its emitter and resets the speed and distance tracking.
 * Update logs any collider found by a short ray ahead and calls Explode once Speed exceeds 300.
 * Explode and ExplodeHarmless have empty bodies.
 */
using UnityEngine;

public class MissileBehavior : Projectile
{
    public float Speed = 1.0f;

    public float HitDamage = 20.0f;
    
    public float NearDamage = 10.0f;
    
    public float DamageDistance = 1.0f;
    

    public Transform Aim;
    public Transform Explosion;
    public Transform Trail;
    public GameObject TrailPrefab;

    private Vector3 direction;
    
    private bool started=false;

    private float _lastDistance = 100000.0f;

    void Update ()
	{
                transform.position += transform.forward * Speed * Time.deltaTime;//move forward

                RaycastHit hit;

                // The ray covers twice this frame's step.
                if (Physics.Raycast(transform.position, transform.forward, out hit, Speed * 2.0f * Time.deltaTime))
                {
                    Debug.Log("hit collider: " + hit.collider);
                }

                float distance = 0.0f;

                if (distance > _lastDistance && distance < DamageDistance)
                {
                    Explode(transform.position);
                }

                _lastDistance = distance;

                // Speed grows by 50 units per second, so starting from 1 it passes 300 after about
                // 6 seconds.
                Speed += 50.0f * Time.deltaTime;//approximate accelerated motion

                if (Speed > 300)
                    Explode(transform.position);
	}

    void OnEnable()
    {
        GameObject trail = (GameObject)ObjectPoolSpawner.Spawn(TrailPrefab, transform.position, transform.rotation);

        // If the pool returns no trail, OnEnable returns before resetting _lastDistance and Speed,
        // so the values from the previous flight carry over.
        if (trail == null)
            return;

        trail.transform.parent = transform;
        trail.particleEmitter.emit = true;
        Trail = trail.transform;

        _lastDistance = 100000.0f;
        Speed = 1.0f;

        Debug.Log("AWAKE");
    }

    void Explode(Vector3 hitPosition)
    {
    }

    /// <summary>
    /// Harmless explosion.
    /// </summary>
    /// <param name="hitPosition">Hit position.</param>
    private void ExplodeHarmless(Vector3 hitPosition)
    {
    }
}
