/*
 * Drives one pack row in the store and its purchase. Init fills the labels, decides whether the
 * pack is reusable, copies the included items and shows either the hard currency or the dollar
 * price. A buy click opens a confirm popup whose handler either spends hard currency and applies
 * the items or starts a Google in-app purchase. Applying raises "packBought" with the pack name,
 * which every row with that name uses to mark itself bought unless reusable.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using UnityEngine;

public class PackItem : MonoBehaviour, IEventListener 
{
    public delegate void ApplyItemDelegate(IncludedInPackContext ItemType);

    public UILabel Name;
    public UILabel Free;
    public GameObject FreeObject;
    public UILabel BuyButtonText;
    public UISprite Picture;
    public UILabel IncludeText;
    public UILabel DollarPrice;
    public UILabel HardPrice;
    public GameObject HardPriceObject;

    public List<IncludedInPackContext> Items;
    public PackContext Context;

    /// <summary>
    /// Shared with MechIncludedItem, which looks up a frame by MechType name; all four types map to
    /// the same sprite.
    /// </summary>
    public static Dictionary<string, string> BorderSprites = new Dictionary<string, string>
    {
        { MechType.Common.ToString(),  "list-item-icon-frame" },
        { MechType.Premium.ToString(), "list-item-icon-frame" },
        { MechType.Unique.ToString(),  "list-item-icon-frame" },
        { MechType.Xmas.ToString(), "list-item-icon-frame" }
    };

    private bool _reusable;
    private bool _bought;

    public void Init(PackContext context)
    {
        Context = context;
        // bool.Parse accepts only "true" or "false" in any letter case and throws for other text;
        // an empty value leaves the pack non-reusable.
        if (!string.IsNullOrEmpty(Context.Reusable) && bool.Parse(Context.Reusable))
        {
            _reusable = true;
        }

        var sl = StringLocalization.Instance;
        Name.text = sl.Get(Context.Name);
        BuyButtonText.text = sl.Get("pack-buy");
        if (!string.IsNullOrEmpty(context.Icon))
        {
            Picture.spriteName = context.Icon;
        }

        // Runs even without an icon, resizing whatever sprite the Picture already has.
        Picture.MakePixelPerfect();
        IncludeText.text = sl.Get(context.Description);
        // The hard currency price, which OnBuyClicked charges first, takes precedence in this row.
        if (string.IsNullOrEmpty(context.HardCurrencyPrice))
        {
            DollarPrice.text = "$ " + context.DollarPrice;
            DollarPrice.gameObject.SetActive(true);
            HardPriceObject.SetActive(false);
        }
        else
        {
            DollarPrice.gameObject.SetActive(false);
            HardPriceObject.SetActive(true);
            HardPrice.text = context.HardCurrencyPrice;
        }

        // A fresh list on each Init, so items of an earlier pack do not carry over into ApplyPack.
        Items = new List<IncludedInPackContext>();
        foreach (var item in context.IncludedItems)
        {
            Items.Add(item);
        }

        // Any non-empty Discount text turns on the badge and is shown as is.
        if (!string.IsNullOrEmpty(context.Discount))
        {
            FreeObject.SetActive(true);
            Free.text = context.Discount;
        }
        else
        {
            FreeObject.SetActive(false);
        }
    }

    public void OnBuyClicked()
    {
        // Once bought, a non-reusable pack ignores further clicks. OnPackBought never sets this
        // flag for reusable packs.
        if (_bought)
        {
            return;
        }

        ConfirmPopup.OnConfirmDelegate handler;

        // The purchase path is chosen by the hard currency price, the price Init shows first.
        if (!string.IsNullOrEmpty(Context.HardCurrencyPrice))
        {
            handler = BuyPackForHC;
        }
        else
        {
            handler = BuyPackForDollar;
        }

        // The purchase happens only if the confirm popup calls the handler; the first argument is
        // an empty string.
        EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(string.Empty,
            StringLocalization.Instance.Get("pack-confirm-pop-up-title"),
            StringLocalization.Instance.Get("pack-confirm-pop-up-text"),
            StringLocalization.Instance.Get("pack-confirm-pop-up-buy"),
            handler));
    }

    private void BuyPackForHC()
    {
        // int.Parse throws for a price that is not a whole number. With a price of 50, a balance
        // of 120 drops to 70 and the items are applied; with 30 the not-enough-Material-X event is
        // raised and nothing changes.
        int hcPrice = int.Parse(Context.HardCurrencyPrice);
        if (PlayerIONetwork.Instance.Player.HardCurrency >= hcPrice)
        {
            // Currency is deducted before the items are applied. ApplyPack then raises
            // "packBought", which reaches OnPackBought on this row too and marks it
            // bought unless it is reusable.
            PlayerIONetwork.Instance.Player.HardCurrency -= hcPrice;

            ApplyPack();
        }
        else
        {
            EventDispatcher.Instance.Dispatch("notEnoughMaterialX", new GoToStoreEventArgs(null));
        }
    }

    private void BuyPackForDollar()
    {
        Debug.Log("Buy: " + Context.StoreId.ToString());
        // Only starts the store purchase with StoreId; this method neither applies items nor
        // raises "packBought".
        GoogleIAB.purchaseProduct(Context.StoreId);
    }

    private void ApplyPack()
    {
        SyncPlayer player = PlayerIONetwork.Instance.Player;

        foreach (var item in Items)
        {
            player.ApplyIncludedInPackItem(item);
        }

        // Dispatched after all items are applied; listeners match on Name, so packs need distinct
        // names to be marked separately.
        EventDispatcher.Instance.Dispatch("packBought", new PackBoughtEventArgs(Context.Name));
    }

    void Awake()
    {
        // Subscribed from Awake until OnDestroy, not per enable, so the row keeps hearing
        // "packBought" while disabled.
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void OnPackBought(EventArgs args)
    {
        var packArgs = args as PackBoughtEventArgs;
        if (packArgs.PackName != Context.Name)
        {
            return;
        }

        if (_reusable)
        {
            return;
        }

        _bought = true;
        BuyButtonText.text = StringLocalization.Instance.Get("pack-bought");
    }

    void OnClickDetails()
    {
        EventDispatcher.Instance.Dispatch("showPackDetailsPopup", new ShowPackDetailsEventArgs(this));
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("packBought", OnPackBought);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("packBought", OnPackBought);
    }
}
