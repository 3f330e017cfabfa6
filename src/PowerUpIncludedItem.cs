/*
 * Shows a power-up from a pack as a selectable row with icon, localized name, description and
 * count. Init resolves the power-up by the pack entry's Id, fills the row and subscribes to the
 * deselect broadcast; a click clears all rows, selects this one and broadcasts the long
 * description.
 */
using System;
using System.Linq;
using UnityEngine;

public class PowerUpIncludedItem : MonoBehaviour, IEventListener, IDetailItem
{
    public UILabel Name; 
    public UILabel Description;
    public UILabel Count;
    public GameObject Selection;
    public UIMultiSprite Icon;
    public UIMultiSprite Border;

    private PowerUpContext _context;

    public void Init(IncludedInPackContext context)
    {
        Init(ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance.GetContext(context.Id), context.Count);
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("deselectAllListItems", OnDeselect);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("deselectAllListItems", OnDeselect);
    }

    public void Init(PowerUpContext context, int count)
    {
        AddEventHandlers();
        _context = context;

        MechType type = MechType.Common;

        Icon.spriteName = context.Icon;
        // Unlike boost and currency rows, the icon keeps its pixel-perfect size without rescaling.
        Icon.MakePixelPerfect();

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
        EventDispatcher.Instance.Dispatch("deselectAllListItems", EventArgs.Empty);

        Select(true);

        // The row shows Description, while the popup's description label gets the LongDescription
        // text.
        EventDispatcher.Instance.Dispatch("shortDescription",
            new ShortDescriptionEventArgs(StringLocalization.Instance.Get(_context.LongDescription)));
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
