using System;
using UnityEngine;

/// <summary>
///  This class displays the amount of hard currency the user has.
/// </summary>
public class HardCurrencyLabelView : MonoBehaviour, IEventListener
{
    /// <summary> 
    /// The interval in seconds over which to interpolate. Once this
    /// amount of time, has passed, the value displayed will be exactly what's
    /// stored in the model.
    /// </summary>
    private const float _elapse = 1.0f;

    /// <summary> Gets the UILabel contained within the children.</summary>
    private UILabel _label;

    /// <summary> The Hard Currency currently being displayed.</summary>
    private float _currentHardCurrency;

    /// <summary> The Hard Currency last reported by the model.</summary>
    private float _hardCurrency;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Start()
    {
        _label = GetComponent<UILabel>();

        // The label starts at the player's stored amount so nothing counts up on first show.
        _hardCurrency = PlayerIONetwork.Instance.Player.HardCurrency;
        _currentHardCurrency = _hardCurrency;
        SetText((int)_currentHardCurrency);

        AddEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarHardCurrency", SetHardCurrency);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarHardCurrency", SetHardCurrency);
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Set the Hard Currency value.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetHardCurrency(EventArgs args)
    {
        HardCurrencyEventArgs data = args as HardCurrencyEventArgs;
        // Only the target is stored; Update moves the shown value toward it.
        _hardCurrency = data.Value;
    }

    /// <summary>
    /// update.
    /// </summary>
    private void Update()
    {
        if (_hardCurrency == _currentHardCurrency)
        {
            return;
        }

        // Each frame closes half of the gap, so a change of 1000 shows 500, 750, 875 and so on,
        // and snaps to the target once within 1.
        float diff = _hardCurrency - _currentHardCurrency;
        if (Math.Abs(diff) > 1f)
        {
            _currentHardCurrency = _currentHardCurrency + (diff / 2f);
        }
        else
        {
            _currentHardCurrency = _hardCurrency;
        }

        SetText((int)_currentHardCurrency);
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetText(int value)
    {
        // The "###" format yields an empty string for 0, so zero is written by hand.
        if (value == 0)
        {
            _label.text = "0";
        }
        else
        {
            // Adds group separators, for example 1234567 shows "1,234,567".
            _label.text = string.Format("{0:###,###,###}", value);
        }
    }
}
