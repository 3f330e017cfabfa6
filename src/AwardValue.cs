/*
 * Shows an award number by formatting Template with the value, and can flash a Glow object that
 * Update hides again after GlowAnimationTime seconds. A new PlayGlowAnimation while one is running
 * keeps the elapsed time, so it does not extend the flash.
 */
using System;
using UnityEngine;

public class AwardValue : MonoBehaviour
{
    public UILabel Value;
    public string Template;
    public WinStreakAwardType Type;
    public GameObject Glow;
    public float GlowAnimationTime = 1f;
    private bool _isAnimatingGlow;
    private float _animationTime;

    public virtual void SetValue(int value)
    {
        // Template takes the value as its {0} placeholder.
        Value.text = string.Format(Template, value);
    }

    public void PlayGlowAnimation()
    {
        Glow.SetActive(true);
        _isAnimatingGlow = true;
    }

    private void Update()
    {
        AnimationUpdate();
    }

    private void AnimationUpdate()
    {
        if (_isAnimatingGlow)
        {
            _animationTime += Time.deltaTime;
            // Once the time is exceeded the glow hides and the counter resets for the next flash.
            if (_animationTime > GlowAnimationTime)
            {
                _isAnimatingGlow = false;
                Glow.SetActive(false);
                _animationTime = 0;
            }
        }
    }
}
