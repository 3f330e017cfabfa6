/*
 * Grows and shrinks local x scale at Speed per second between MinScale and MaxScale, clamping and
 * turning at each bound, and also turning at random moments.
 */
using UnityEngine;

public class MouthAnimation : MonoBehaviour
{

    public float MinScale;
    public float MaxScale = 35;
    public float AveragePeriod = 1;
    public float Speed = 1;

    private Transform tf;

    private bool up;
    private float _sinceLastChange;

    public void Start()
    {
        tf = this.transform;
    }

    private void Update()
    {
        _sinceLastChange += Time.deltaTime;
        tf.localScale = new Vector3(tf.localScale.x + (up ? Speed * Time.deltaTime : -Speed * Time.deltaTime), tf.localScale.y, tf.localScale.z);
        if (up)
        {
            if (tf.localScale.x > MaxScale)
            {
                tf.localScale = new Vector3(MaxScale, tf.localScale.y, tf.localScale.z);
                up = !up;
                _sinceLastChange = 0;
            }
        }
        if (!up)
        {
            if (tf.localScale.x < MinScale)
            {
                tf.localScale = new Vector3(MinScale, tf.localScale.y, tf.localScale.z);
                up = !up;
                _sinceLastChange = 0;
            }
        }
        // A random draw in 0..AveragePeriod that falls below the time since the last turn flips
        // direction, so a turn gets likelier the longer none happens; with AveragePeriod 1, after
        // 0.5 s about half the draws pass.
        if (Random.Range(0, AveragePeriod) < _sinceLastChange)
        {
            _sinceLastChange = 0;
            up = !up;
        }
    }
}
