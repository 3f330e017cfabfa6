using System;
using UnityEngine;

/// <summary>
///  This class displays the amount of soft currency the user has.
/// </summary>
public class SoftCurrencyLabelView : MonoBehaviour, IEventListener
{
    /// <summary> 
    /// The interval in seconds over which to interpolate. Once this
    /// amount of time, has passed, the value displayed will be exactly what's
    /// stored in the model.
    /// </summary>
    private const float _elapse = 1.0f;

    /// <summary> Gets the UILabel contained within the children.</summary>
    private UILabel _label;

    /// <summary> The Soft Currency currently being displayed.</summary>
    private float _currentSoftCurrency;

    /// <summary> The Soft Currency last reported by the model.</summary>
    private float _softCurrency;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Start()
    {
        _label = GetComponent<UILabel>();

        // The label starts at the player's stored amount so nothing counts up on first show.
        _softCurrency = PlayerIONetwork.Instance.Player.SoftCurrency;
        _currentSoftCurrency = _softCurrency;
        SetText((int)_currentSoftCurrency);

        AddEventHandlers();
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarSoftCurrency", SetSoftCurrency);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarSoftCurrency", SetSoftCurrency);
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Set the Soft Currency value.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetSoftCurrency(EventArgs args)
    {
        // Soft currency events use HardCurrencyEventArgs as well; only the target is stored here.
        HardCurrencyEventArgs data = args as HardCurrencyEventArgs;
        _softCurrency = data.Value;
    }

    /// <summary>
    /// update.
    /// </summary>
    private void Update()
    {
        if (_softCurrency == _currentSoftCurrency)
        {
            return;
        }

        // Each frame halves the gap, so 1000 shows 500, 750 and so on, and snaps once within 1.
        float diff = _softCurrency - _currentSoftCurrency;
        if (Math.Abs(diff) > 1f)
        {
            _currentSoftCurrency = _currentSoftCurrency + (diff / 2f);
        }
        else
        {
            _currentSoftCurrency = _softCurrency;
        }

        SetText((int)_currentSoftCurrency);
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
            _label.text = string.Format("{0:###,###,###}", value);
        }
    }
}
