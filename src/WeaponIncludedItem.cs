/*
 * Shows one of a mech's weapons as a selectable row in the pack details list. Init localizes the
 * name and description, picks an icon from one of two static maps keyed by weapon type, normal or
 * Xmas, and subscribes to the deselect broadcast. A click clears all rows, selects this one and
 * broadcasts the description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponIncludedItem : MonoBehaviour, IEventListener
{
    public UILabel Name;
    public UILabel Description;
    public UIMultiSprite Icon;
    public GameObject Selection;

    public List<GameObject> ProgressBar;

    /// <summary>
    /// Covers types 0 to 3 only; 0 gives an empty sprite name, and any other type throws
    /// KeyNotFoundException from the lookup.
    /// </summary>
    private static Dictionary<uint, string> _icons = new Dictionary<uint, string>
    {
        { 0, string.Empty },
        { 1, "icon-weapon-gun" },
        { 2, "icon-weapon-cannon" },
        { 3, "icon-weapon-rocket" }
    };

    private static Dictionary<uint, string> _iconsXmas = new Dictionary<uint, string>
    {
        { 0, string.Empty },
        { 1, "icon-weapon-gun-xmas" },
        { 2, "icon-weapon-cannon-xmas" },
        { 3, "icon-weapon-rocket-xmas" }
    };

    private WeaponContext _context;

    public void Init(WeaponContext context, bool xmas = false)
    {
        AddEventHandlers();
        _context = context;
        var sl = StringLocalization.Instance;
        Name.text = sl.Get(context.Name);
        Description.text = sl.Get(context.Description);
        // For example, type 2 becomes "icon-weapon-cannon", or "icon-weapon-cannon-xmas" when xmas
        // is true.
        if (xmas)
        {
            Icon.spriteName = GetIconNameXmas(context.Type);
        }
        else
        {
            Icon.spriteName = GetIconName(context.Type);
        }
        // Runs after the sprite is chosen so the icon takes that sprite's native size.
        Icon.MakePixelPerfect();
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

    public static string GetIconName(uint type)
    {
        return _icons[type];
    }

    public static string GetIconNameXmas(uint type)
    {
        return _iconsXmas[type];
    }
}
