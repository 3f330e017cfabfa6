/*
 * Each frame vibrates the handheld device and gives the CameraShaking input filter a random
 * impulse.
 */
using UnityEngine;

public class ShakeOnBigDamage : MonoBehaviour
{
    public float ShakeOnDamage = 20f;
    public InputFilter CameraShaking;
    private float _fromStartShake;
    private float previousHealth;
    private GameObject shield;

    void Update()
    {
        Handheld.Vibrate();
        CameraShaking.GiveRandomImpulse();
        _fromStartShake = 0;
        if (_fromStartShake < 3f)
        {
            _fromStartShake += Time.deltaTime;
        }
        else
        {
            Destroy(shield);
        }
    }
}
