/*
 * Shows a mech skin from a pack as a selectable row. Init takes the skin's data directly, sets the
 * localized name and switches between the normal and premium frame by the skin's hard currency
 * cost. It also subscribes to the deselect broadcast that lets only one row stay highlighted.
 */
using System;
using UnityEngine;

public class SkinIncludedItem : MonoBehaviour, IEventListener
{
    public GameObject Selection;

    public UILabel Name;
    public UIMultiSprite Icon;
    public UIMultiSprite Border;
    public UIMultiSprite PremiumBorder;

    private bool _dictionariesInited;
    private SkinContext _context;

    /// <summary>
    /// Requires a non-null context: its Name is read at once and its Description on click.
    /// </summary>
    public void Init(SkinContext context)
    {
        if (!_dictionariesInited)
        {
            _dictionariesInited = true;
        }

        AddEventHandlers();
        _context = context;

        var sl = StringLocalization.Instance;
        Name.text = sl.Get(context.Name);

        // Any positive hard currency cost counts as premium and tints the icon; zero or less shows
        // the normal frame without changing the icon color.
        if (context.HardCurrency > 0)
        {
            PremiumBorder.gameObject.SetActive(true);
            Border.gameObject.SetActive(false);
            Icon.color = new Color(255, 225, 0);
        }
        else
        {
            PremiumBorder.gameObject.SetActive(false);
            Border.gameObject.SetActive(true);
        }

        var type = MechType.Common;
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void OnItemClick()
    {
        EventDispatcher.Instance.Dispatch("deselectAllListItems", EventArgs.Empty);

        Select(true);

        EventDispatcher.Instance.Dispatch("shortDescription",
            new ShortDescriptionEventArgs(StringLocalization.Instance.Get(_context.Description)));
    }

    public void Select(bool active)
    {
        Selection.SetActive(active);
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("deselectAllListItems", OnDeselect);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("deselectAllListItems", OnDeselect);
    }

    private void OnDeselect(EventArgs args)
    {
        Select(false);
    }
}
