/*
 * Shows a currency amount included in a pack as a selectable row. Unlike the other pack rows, it
 * subscribes to the deselect broadcast in Awake and unsubscribes in OnDestroy. Its click sends an
 * empty short description, which clears the popup's description label.
 */
using System;
using UnityEngine;

public class CurrencyIncludedItem : MonoBehaviour, IEventListener, IDetailItem
{
    public UIMultiSprite Icon;
    public UILabel Name;
    public UILabel Currency;
    public GameObject Selection;

    private void Awake()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void Init(IncludedInPackContext context)
    {
        Init(context.NodeName, context.Value);
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("deselectAllListItems", OnDeselect);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("deselectAllListItems", OnDeselect);
    }

    public void Select(bool active)
    {
        Selection.SetActive(active);
    }

    private void OnDeselect(EventArgs args)
    {
        Select(false);
    }

    public void OnItemClick()
    {
        EventDispatcher.Instance.Dispatch("deselectAllListItems", EventArgs.Empty);

        Select(true);

        EventDispatcher.Instance.Dispatch("shortDescription",
            new ShortDescriptionEventArgs(string.Empty));
    }

    /// <summary>
    /// Only the exact codes "sc" and "hc" pick a sprite and currency label; any other code keeps
    /// whatever the prefab already shows. The amount goes into the Name label.
    /// </summary>
    private void Init(string currencyType, int count)
    {
        if (currencyType == "sc")
        {
            Icon.spriteName = "pocket-money";
            Currency.text = "Credits";
        }
        if (currencyType == "hc")
        {
            Icon.spriteName = "material-x-mine";
            Currency.text = "Material-X";
        }

        Icon.MakePixelPerfect();
        // Same fitting as the other rows but to a width of 55: an x scale of 110 gives val 0.5,
        // halving both axes.
        const int ScaleSprite = 55;
        var val = ScaleSprite / Icon.transform.localScale.x;
        var scale = Icon.transform.localScale;
        scale.x *= val;
        scale.y *= val;
        Icon.transform.localScale = scale;

        Name.text = count.ToString();
    }
}
