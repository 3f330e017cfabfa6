/*
 * Shows per-slot weapon status icons: slot 0 uses LeftIcons, any other slot RightIcons. Start
 * hides every icon and subscribes to weaponChangedIconStatus. A status value n above zero shows
 * icon n - 1 on that side alone, and zero hides the whole side. Update flips the alpha of each
 * visible icon every kBlinkTime seconds, so active icons blink.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WeaponIconsStatusView : MonoBehaviour, IEventListener
{
    public const float kBlinkTime = 0.1f;
    public List<UISprite> LeftIcons;
    public List<UISprite> RightIcons;
    private float _timer;

    private void Start()
    {
        foreach(UISprite sprite in LeftIcons)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach (UISprite sprite in RightIcons)
        {
            sprite.gameObject.SetActive(false);
        }

        // Subscribing happens only after all icons are hidden, so a status event cannot be undone
        // by the hiding loop.
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void Update()
    {
        float delta = Time.deltaTime;
        _timer -= delta;

        if (_timer > 0.0f)
            return;

        // _timer starts at 0, so the first toggle happens on the first frame.
        _timer = kBlinkTime;
        foreach (UISprite sprite in LeftIcons)
        {
            if (sprite.gameObject.activeSelf)
            {
                Color color = sprite.color;
                // Alpha alternates between zero and a positive value; any positive alpha counts as
                // visible at the next toggle.
                color.a = (color.a > 0.0f) ? 0.0f : 255.0f;
                sprite.color = color;
            }
        }

        foreach (UISprite sprite in RightIcons)
        {
            if (sprite.gameObject.activeSelf)
            {
                Color color = sprite.color;
                color.a = (color.a > 0.0f) ? 0.0f : 255.0f;
                sprite.color = color;
            }
        }
    }

    #region EventHandlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("weaponChangedIconStatus", OnChangedIconStatus);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponChangedIconStatus", OnChangedIconStatus);
    }

    private void OnChangedIconStatus(EventArgs args)
    {
		WeaponIconStatusEventArgs statusArgs = args as WeaponIconStatusEventArgs;
		
		// Events of any other payload type are ignored.
		if (statusArgs == null)
		return;
		
		int slot = statusArgs.GetSlot();
		int value = statusArgs.GetStatus();

        if (slot == 0)
        {
            foreach (UISprite sprite in LeftIcons)
            {
                sprite.gameObject.SetActive(false);
            }

            if (value != 0)
            {
                // Example: status 2 on slot 0 shows LeftIcons[1]; a status larger than the list
                // count throws.
                LeftIcons[(value - 1)].gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (UISprite sprite in RightIcons)
            {
                sprite.gameObject.SetActive(false);
            }

            if (value != 0)
            {
                RightIcons[(value - 1)].gameObject.SetActive(true);
            }
        }
    }
    #endregion EventHandlers
}
