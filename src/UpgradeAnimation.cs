/*
 * On the "animationLineForPreview" event, shows two sprites and slides them linearly toward each
 * other's starting heights over TimeAnimation seconds, then hides them. Awake records both
 * starting positions and hides the sprites, and StartAnimation puts them back at those positions.
 * Update drives the motion from accumulated frame time and hides the sprites on the frame after
 * the run ends.
 */
using UnityEngine;
using System;

/// <summary>
/// Animation for the preview upgrade line.
/// </summary>
public class UpgradeAnimation : MonoBehaviour
{
    public GameObject TopSpriteTransform;
    public GameObject BottomSpriteTransform;

    public float TimeAnimation = 1.00f;

    private bool _isAnimation = false;
    /// <summary>
    /// Elapsed time of the current run; a positive value with no run active also tells Update to
    /// hide the sprites once after a run ends.
    /// </summary>
    private float _deltaTime;
    private float _distance;

    private Vector3 _topSpritePosition;
    private Vector3 _bottomSpritePosition;
    private void Awake()
    {
        EventDispatcher.Instance.AddEventHandler("animationLineForPreview", StartAnimation);

        _topSpritePosition = TopSpriteTransform.transform.localPosition;
        _bottomSpritePosition = BottomSpriteTransform.transform.localPosition;

        TopSpriteTransform.SetActive(false);
        BottomSpriteTransform.SetActive(false);
    }

    private void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("animationLineForPreview", StartAnimation);
    }

    private void StartAnimation(EventArgs eventArgs)
    {
        _isAnimation = true;
        TopSpriteTransform.SetActive(true);
        BottomSpriteTransform.SetActive(true);
        TopSpriteTransform.transform.localPosition = _topSpritePosition;
        BottomSpriteTransform.transform.localPosition = _bottomSpritePosition;

        // Elapsed time is not reset here; it is cleared only after a finished run is hidden, so
        // starting again mid-run continues from the current elapsed time.
        _distance = Math.Abs(_topSpritePosition.y - _bottomSpritePosition.y);
    }

    private void Update()
    {
        if (_isAnimation)
        {
            _deltaTime += Time.deltaTime;
            if (_deltaTime >= TimeAnimation)
            {
                // At the end the sprites land on each other's starting heights, so the y values
                // are swapped while x and z keep their own values.
                TopSpriteTransform.transform.localPosition = new Vector3(_topSpritePosition.x, _bottomSpritePosition.y, _topSpritePosition.z);
                BottomSpriteTransform.transform.localPosition = new Vector3(_bottomSpritePosition.x, _topSpritePosition.y, _bottomSpritePosition.z);
                _isAnimation = false;
            }
            else
            {
                // Linear move: with top y 10, bottom y -10 (distance 20) and a 1 s duration, after
                // 0.25 s the top sprite is at y 5.
                TopSpriteTransform.transform.localPosition = new Vector3(_topSpritePosition.x, (float)(_topSpritePosition.y - _deltaTime * _distance / TimeAnimation), _topSpritePosition.z);
                // The bottom sprite rises from its own captured y by the same distance.
                BottomSpriteTransform.transform.localPosition = new Vector3(_bottomSpritePosition.x, (float)(_bottomSpritePosition.y + _deltaTime * _distance / TimeAnimation), _bottomSpritePosition.z);
            }
        }
        else
        {
            // A positive elapsed time with no run active means a run has just finished; hiding the
            // sprites and zeroing the time makes this happen only once.
            if (_deltaTime > 0f)
            {
                TopSpriteTransform.SetActive(false);
                BottomSpriteTransform.SetActive(false);

                _deltaTime = 0f;
            }
        }
    }
}
