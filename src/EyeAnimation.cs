/*
 * Slides this object back and forth on local x around its starting x at Speed units per second,
 * turning once it passes Amplitude on either side.
 */
using UnityEngine;

public class EyeAnimation : MonoBehaviour
{
    private float _basePosition;
    public float Amplitude = 5f;
    public float Speed = 5;

    private bool _left = true;

    private Transform tr;

    // Use this for initialization
    void Start()
    {
        tr = this.transform;
        _basePosition = transform.localPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        tr.localPosition = new Vector3(
            tr.localPosition.x + (_left ? -1 : 1) * Time.deltaTime * Speed, 
            tr.localPosition.y,
            tr.localPosition.z);
        // Example: start x 0, Amplitude 5: it moves down until below -5, flips, then up until
        // above 5.
        if (_left)
        {
            if (tr.localPosition.x < _basePosition - Amplitude)
                _left = !_left;
            return;
        }
        if (tr.localPosition.x > _basePosition + Amplitude)
            _left = !_left;
    }
}
