/*
 * Shows a mech from a pack as a selectable row with a border, corporation icon, name and
 * corporation label. The first Init on any instance fills two static maps shared by all rows:
 * localized corporation names and corporation icon sprites. Init then picks a MechType from the
 * body's corporation, uses it to choose a frame from PackItem.BorderSprites, and subscribes to the
 * deselect broadcast; a click selects the row and broadcasts the body's store description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MechIncludedItem : MonoBehaviour, IEventListener, IDetailItem
{
    private MechContext _context;

    public UIMultiSprite Border;
    public UIMultiSprite Icon;
    public UILabel Name;
    public UILabel Corporation;

    public GameObject Selection;

    private static Dictionary<string, string> _corporationIconSprites;
    private static Dictionary<string, string> _corporations;

    private static bool _dictionariesInited = false;
    public void Init(IncludedInPackContext context)
    {
        Init(ItemsConstructor<MechConstructor, MechContext>.Instance.GetContext(context.Id));
    }

    public void Init(MechContext context)
    {
        // The names are localized only at this first call, so every later row reuses that text.
        if (!_dictionariesInited)
        {
            _dictionariesInited = true;
            _corporations = new Dictionary<string, string>
            {
                { "legion",   StringLocalization.Instance.Get("Body-Legion-Corporation") },
                { "techno",   StringLocalization.Instance.Get("Body-Technocrats-Corporation") },
                { "cult",     StringLocalization.Instance.Get("Body-Cult-Corporation") },
                { "old-rusty", StringLocalization.Instance.Get("Body-OldRasty-Corporation") },
                { "old-rusty-xmas", StringLocalization.Instance.Get("Body-OldRasty-Corporation") },
                { string.Empty, "Unknown" }
            };

            _corporationIconSprites = new Dictionary<string, string>
            {
                { MechCorporation.Legion,     "icon-legion" },
                { MechCorporation.Technocrat, "icon-techno" },
                { MechCorporation.Cult,       "icon-cult" },
                { MechCorporation.OldRusty,   "icon-old-rusty" },
                { MechCorporation.OldRustyXmas, "icon-xmas-old-rusty" }
            };
        }

        AddEventHandlers();
        _context = context;

        // Legion stays Common, Technocrat becomes Premium, Cult Unique and the Xmas corporation
        // Xmas; any other corporation, such as OldRusty, keeps Common.
        MechType type = MechType.Common;

        string corporation = context.Body.Corporation;
        if (corporation == MechCorporation.OldRustyXmas)
        {
            type = MechType.Xmas;
        }
        else if (corporation == MechCorporation.Legion)
        {
            type = MechType.Common;
        }
        else if (corporation == MechCorporation.Technocrat)
        {
            type = MechType.Premium;
        }
        else if (corporation == MechCorporation.Cult)
        {
            type = MechType.Unique;
        }

        // Each MechType maps to the same frame sprite in BorderSprites.
        Border.spriteName = PackItem.BorderSprites[type.ToString()];

        // Both lookups throw KeyNotFoundException for a corporation not in their map; the empty
        // key exists only in the names map.
        Icon.spriteName = _corporationIconSprites[context.Body.Corporation];

        var sl = StringLocalization.Instance;
        Name.text = sl.Get(context.Body.Name);
        Corporation.text = sl.Get(_corporations[context.Body.Corporation]);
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
            new ShortDescriptionEventArgs(StringLocalization.Instance.Get(_context.Body.StoreDescription)));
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
