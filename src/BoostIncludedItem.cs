/*
 * Shows one boost from a pack as a selectable row in the pack details list. Either Init resolves
 * the boost's data, fills the icon and localized labels and subscribes to "deselectAllListItems".
 * A click broadcasts that event so every row clears its highlight, then selects this row and
 * broadcasts the localized description.
 */
using System;
using UnityEngine;

public class BoostIncludedItem : MonoBehaviour, IEventListener, IDetailItem
{
    public UILabel Name;
    public UILabel Description;
    public UILabel Count;
    public GameObject Selection;

    public UIMultiSprite Icon;
    public Transform Border;

    private BoostContext _context;

    /// <summary>
    /// Looks up the boost by the pack entry's Id and passes on the entry's Count.
    /// </summary>
    public void Init(IncludedInPackContext context)
    {
        Init(ItemsConstructor<BoostConstructor, BoostContext>.Instance.GetContext(context.Id), context.Count);
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("deselectAllListItems", OnDeselect);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("deselectAllListItems", OnDeselect);
    }

    public void Init(BoostContext context, int count)
    {
        AddEventHandlers();
        _context = context;

        Icon.spriteName = context.Icon;
        Icon.MakePixelPerfect();

        // Rescales the icon after MakePixelPerfect so its x scale becomes 85 and y keeps the
        // ratio: a native scale of (170, 120) gives val 0.5 and ends as (85, 60).
        const int ScaleSprite = 85;
        var val = ScaleSprite / Icon.transform.localScale.x;
        var scale = Icon.transform.localScale;
        scale.x *= val;
        scale.y *= val;
        Icon.transform.localScale = scale;

        var sl = StringLocalization.Instance;

        Name.text = sl.Get(context.Name);
        Description.text = sl.Get(context.Description);

        Count.text = count.ToString();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void OnItemClick()
    {
        // Deselecting comes before Select(true) because this row also receives the broadcast and
        // would otherwise clear its own highlight.
        EventDispatcher.Instance.Dispatch("deselectAllListItems", EventArgs.Empty);

        Select(true);

        EventDispatcher.Instance.Dispatch("shortDescription",
            new ShortDescriptionEventArgs(StringLocalization.Instance.Get(_context.Description)));
    }

    public void Select(bool active)
    {
        Selection.SetActive(active);
    }

    private void OnDeselect(EventArgs args)
    {
        Select(false);
    }
}
