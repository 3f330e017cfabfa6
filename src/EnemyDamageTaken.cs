/*
 * Repeatedly shows and hides a shield child object. Once no shield exists and more than
 * AfterShieldTime seconds have passed since the last hide, Update spawns ShieldPrefab at this
 * transform's local origin. It destroys the shield after ShieldTime seconds and restarts the hide
 * timer. With both at 3, a shield appears about every 6 seconds.
 */
using System;
using UnityEngine;

public class EnemyDamageTaken : MonoBehaviour
{
    public GameObject ShieldPrefab;
    public float AfterShieldTime = 3f;
    public float ShakeOnDamage = 20f;
    public float ShieldTime = 3f;
    private float _fromLastShiledHide;
    private float _fromStartShake;
    private float _previousHealth;
    private GameObject _shield;
 
    void OnDestroy()
    {
 
    }

    private void OnEnemyDamage(EventArgs args)
    {
    }

    void Start()
    { 
 
    }

    void Update()
    {

        if (_shield == null && _fromLastShiledHide > AfterShieldTime)
        {
            _fromStartShake = 0;
            _shield = Instantiate(ShieldPrefab) as GameObject;
            _shield.transform.parent = transform;
            _shield.transform.localPosition = Vector3.zero;
        }
        if (_fromStartShake < ShieldTime)
        {
            _fromStartShake += Time.deltaTime;
        }
        else if (_shield != null)
        {
            // Runs once ShieldTime has passed while a shield is shown.
            Destroy(_shield);
            _shield = null;
            _fromLastShiledHide = 0;
        }
        _fromLastShiledHide += Time.deltaTime;
    }
}
