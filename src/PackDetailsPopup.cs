/*
 * Runs the popup that lists what a store pack contains. Awake maps each detail kind to its row
 * prefab; Init takes a PackItem, shows its price and name, destroys the previous rows and adds
 * rows for the included items, choosing the row type from each item's NodeName prefix. While
 * enabled it listens for "shortDescription", which puts a clicked row's text in the description
 * label, and "packBought", which closes it; buying is handed back to the PackItem given to Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackDetailsPopup : MonoBehaviour, IEventListener
{
    public UIGrid Grid;
    public UILabel DollarPrice;
    public GameObject HardPriceObject;
    public UILabel HardPrice;
    public UILabel Name;
    public UILabel SelectedItemDescription;

    public UIPanelNG ScrollList;
    public UIDraggablePanel DraggablePanel;

    public GameObject MechItemPrefab;
    public GameObject WeaponItemPrefab;
    public GameObject SkinItemPrefab;
    public GameObject PowerUpItemPrefab;
    public GameObject BoostItemPrefab;
    public GameObject CurrencyItemPrefab;

    private PackItem _packItem;
    private PackContext _context;

    private Dictionary<DetailItems, GameObject> _detailPrefabs;

    void Awake()
    {
        _detailPrefabs = new Dictionary<DetailItems, GameObject>()
        {
            { DetailItems.Mech, MechItemPrefab },
            { DetailItems.PowerUp, PowerUpItemPrefab },
            { DetailItems.Skin, SkinItemPrefab },
            { DetailItems.Weapon, WeaponItemPrefab },
            { DetailItems.Boost, BoostItemPrefab },
            { DetailItems.Currency, CurrencyItemPrefab}
        };
    }

    /// <summary>
    /// Returns null for a kind not in the map.
    /// </summary>
    public GameObject GetPrefab(DetailItems type)
    {
        if (_detailPrefabs.ContainsKey(type))
        {
            return _detailPrefabs[type];
        }

        return null;
    }
    
    public void Init(PackItem packItem)
    {
        _packItem = packItem;
        _context = packItem.Context;

        // Like PackItem's row, this gives the hard currency price precedence, which matches the
        // purchase path chosen in OnBuyClicked.
        if (!string.IsNullOrEmpty(_context.HardCurrencyPrice))
        {
            DollarPrice.gameObject.SetActive(false);
            HardPriceObject.SetActive(true);
            HardPrice.text = _context.HardCurrencyPrice;
        }
        else
        {
            DollarPrice.gameObject.SetActive(true);
            HardPriceObject.SetActive(false);
            DollarPrice.text = "$ " + _context.DollarPrice;
        }

        Name.text = StringLocalization.Instance.Get(_context.Name);
        // Cleared because a row clicked for a previous pack may have left its description here.
        SelectedItemDescription.text = string.Empty;

        DeleteItems();

        // Springs the scroll panel to a fixed position at strength 8, so a list scrolled for a
        // previous pack starts from that same position again.
        SpringPanel.Begin(DraggablePanel.gameObject, new Vector3(-190, 40, -500), 8f);
        foreach (var item in _context.IncludedItems)
        {
            Debug.Log(item.NodeName);

            // A mech entry expands into three kinds of rows: the mech, its skin found by matching
            // the entry's Paint against the body's skin Ids, and one row per weapon of the mech.
            // Prefixes are tested in order, so "mech" wins over the later checks.
            if (item.NodeName.StartsWith("mech"))
            {
                GameObject go = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.Mech));
                var script = go.GetComponent<MechIncludedItem>();

                script.Init(item);

                GameObject skin = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.Skin));
                var skinScript = skin.GetComponent<SkinIncludedItem>();
                MechContext mech = ItemsConstructor<MechConstructor, MechContext>.Instance.GetContext(item.Id);

                // FirstOrDefault yields null when no skin Id equals Paint, and
                // SkinIncludedItem.Init needs a non-null context.
                var skinContext = mech.Body.Skins.FirstOrDefault(o => o.Id == item.Paint);
                skinScript.Init(skinContext);

                foreach (var weapon in mech.Weapons)
                {
                    GameObject weaponItem = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.Weapon));
                    var weaponScript = weaponItem.GetComponent<WeaponIncludedItem>();
                    // Weapons get Xmas icons only when the whole pack's Type is "xmas", not from
                    // the mech's own corporation.
                    weaponScript.Init(weapon, _context.Type == "xmas");
                }

                continue;
            }

            if (item.NodeName.StartsWith("powerup"))
            {
                GameObject powerUp = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.PowerUp));
                var powerUpScript = powerUp.GetComponent<PowerUpIncludedItem>();

                powerUpScript.Init(item);
                continue;
            }

            if (item.NodeName.StartsWith("boost"))
            {
                GameObject boost = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.Boost));

                var boostScript = boost.GetComponent<BoostIncludedItem>();

                boostScript.Init(item);

                continue;
            }

            // Currency entries are matched by prefix here, while CurrencyIncludedItem picks its
            // icon only for the exact codes "sc" and "hc". A NodeName matching none of the
            // prefixes adds no row.
            if (item.NodeName.StartsWith("sc") || item.NodeName.StartsWith("hc"))
            {
                var currency = NGUITools.AddChild(Grid.gameObject, GetPrefab(DetailItems.Currency));

                var currencyScript = currency.GetComponent<CurrencyIncludedItem>();
                currencyScript.Init(item);
            }
        }

        // Asks the NGUI grid to lay out the new children.
        Grid.repositionNow = true;
    }

    /// <summary>
    /// Destroys every current row, walking from the last child to the first. Unity's Destroy takes
    /// effect after the current frame's update, so old rows are still children while Init adds the
    /// new ones.
    /// </summary>
    private void DeleteItems()
    {
        var grid = Grid.transform;
        for (int i = grid.childCount - 1; i >= 0; i--)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
    }

    void OnEnable()
    {
        // Listening only while enabled means a hidden popup ignores row clicks and purchases.
        AddEventHandlers();
    }

    void OnDisable()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("packBought", OnPackBought);
        EventDispatcher.Instance.AddEventHandler("shortDescription", OnShortDescription);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("packBought", OnPackBought);
        EventDispatcher.Instance.RemoveEventHandler("shortDescription", OnShortDescription); 
    }

    public void OnPackBought(EventArgs args)
    {
        OnClose();
    }

    public void OnShortDescription(EventArgs args)
    {
        ShortDescriptionEventArgs shortDesc = args as ShortDescriptionEventArgs;
        // Expects ShortDescriptionEventArgs; the text replaces whatever an earlier click showed.
        SelectedItemDescription.text = shortDesc.Description;
    }
    
    public void OnClose()
    {
        Debug.Log("close " + gameObject.name);
        // Deactivating triggers OnDisable, which removes this popup's handlers.
        gameObject.SetActive(false);
    }

    public void OnBuyClicked()
    {
        // Delegates to the row, so its confirm popup, price choice and bought state apply here
        // too.
        _packItem.OnBuyClicked();
    }
}
