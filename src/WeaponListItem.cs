/*
 * One row of the weapon list, showing a weapon's name, localized description, icon and upgrade
 * bars, and reacting to clicks. WeaponListView creates the row and calls Init. A click sends a
 * deselect to every row, selects this one, requests the weapon switch for its slot and clears the
 * unread-upgrade flag. It then broadcasts the weapon's info, which every row and the info panel
 * receive. Upgrade data is addressed by weapon index times two plus the slot.
 */
using Assets.Scripts.Network;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// A weapon item in the panel.
/// </summary>
public class WeaponListItem : MonoBehaviour, IEventListener
{
    public UILabel Name;
    public UILabel Description;
    public UISprite Icon;
    public UISprite Lock;
    public GameObject Selection;
    public List<GameObject> ProgressBar;
    public WeaponContext Weapon;

    /// <summary>
    /// Maps weapon type to sprite name; type 0 has no icon, and a type outside 0 to 3 makes the
    /// dictionary lookup throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<uint, string> _icons = new Dictionary<uint, string>()
    {
        { 0, string.Empty },
        { 1, "icon-weapon-gun" },
        { 2, "icon-weapon-cannon" },
        { 3, "icon-weapon-rocket" }
    };

    private static Dictionary<uint, string> _iconsXmas = new Dictionary<uint, string>()
    {
        { 0, string.Empty },
        { 1, "icon-weapon-gun-xmas" },
        { 2, "icon-weapon-cannon-xmas" },
        { 3, "icon-weapon-rocket-xmas" }
    };
    /// <summary>
    /// Slot this row was built for; combined with the weapon's position to index upgrade data.
    /// </summary>
    private WeaponSlot _slot;
    /// <summary>
    /// Set at the end of Init, so OnEnable skips the refresh when it runs before Init has filled in
    /// the row.
    /// </summary>
    private bool _inited;

    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void OnEnable()
    {
        if (_inited)
        {
            var icon = GetComponent<WeaponItemNewIcon>();
            icon.Refresh();
        }
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("weaponListItemDeselectAll", OnDeselectAll);
        EventDispatcher.Instance.AddEventHandler("weaponPanelWeaponInfo", OnWeaponInfo);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponListItemDeselectAll", OnDeselectAll);
        EventDispatcher.Instance.RemoveEventHandler("weaponPanelWeaponInfo", OnWeaponInfo);
    }

    public void OnWeaponClick()
    {
        var player = PlayerIONetwork.Instance.Player;

        // Dispatched before Selection is set, so the broadcast, which also reaches this row,
        // cannot clear the highlight this row is about to show.
        EventDispatcher.Instance.Dispatch("weaponListItemDeselectAll", null);

        // Sends this row's weapon type and slot as the switch request.
        DispatchSwitchWeaponMessage((WeaponType)Weapon.Type, _slot);
        Selection.SetActive(true);

        var mechContext = player.CurrentMechContext;
        int index = GetWeaponIndex();
        if (index < 0)
        {
            return;
        }

        // The "unread" upgrade flag for this weapon is cleared once it has been viewed; an index
        // of -1 from GetWeaponIndex returns above, so only valid indexes reach the indexer.
        var unreadContext = player.MechsUnread.FirstOrDefault(o => o.Mechid == player.CurrentMechContext.Name);
        if (unreadContext != null && unreadContext.WeaponsUpgrades.Count > index)
        {
            unreadContext.WeaponsUpgrades[index] = false;
        }

        // The info event carries this weapon's stored upgrade level; rows match it by weapon and
        // slot to refresh their bars, and the panel view redraws from it.
        var upgradeLevel = (int)mechContext.WeaponUpgrades[index];
        EventDispatcher.Instance.Dispatch("weaponPanelWeaponInfo", new WeaponPanelWeaponInfoEventArgs(Weapon, upgradeLevel, _slot));
    }

    private void OnDeselectAll(EventArgs args)
    {
        Selection.SetActive(false);
    }

    public void Init(string name, WeaponContext weapon, bool selected, int upgradeLevel, WeaponSlot slot)
    {
        _slot = slot;
        Weapon = weapon;
        Name.text = weapon.Name;
        Description.text = StringLocalization.Instance.Get(weapon.Description);

        // Bodies with the id "old-rusty-xmas" use the alternate icon set.
        bool xmasRobot = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Id == "old-rusty-xmas";
        if (xmasRobot)
        {
            Icon.spriteName = GetIconNameXmas(weapon.Type);
        }
        else
        {
            Icon.spriteName = GetIconName(weapon.Type);
        }
        Icon.MakePixelPerfect();

        var player = PlayerIONetwork.Instance.Player;
        if (selected)
        {
            // A row that starts selected counts as viewed, so its unread flag is cleared here too;
            // unlike OnWeaponClick, this path checks index >= 0 inside the condition.
            var index = GetWeaponIndex();

            var unreadContext = player.MechsUnread.FirstOrDefault(o => o.Mechid == player.CurrentMechContext.Name);
            if (unreadContext != null && index >= 0 && unreadContext.WeaponsUpgrades.Count > index)
            {
                unreadContext.WeaponsUpgrades[index] = false;
            }
        }

        Selection.SetActive(selected);

        SetProgressBar(upgradeLevel);
        _inited = true;
        // GetComponent returns null when the object has no WeaponItemNewIcon, so the row object
        // needs one for this Refresh call.
        var icon = GetComponent<WeaponItemNewIcon>();
        icon.Refresh();
    }

    /// <summary>
    /// Upgrade index of this weapon: weapon index * 2 + slot, or -1 if not found.
    /// </summary>
    /// <returns></returns>
    public int GetWeaponIndex()
    {
        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.CurrentMechContext;
        for (int i = 0; i < mechContext.Weapons.Count; i++)
        {
            if (mechContext.Weapons[i].Id.Equals(Weapon.Id))
            {
                // E.g. the weapon at position 2 with a slot value of 1 gives 5; ids are compared
                // with Equals, so the first weapon with the same id wins.
                return i * 2 + (int)_slot;
            }
        }

        return -1;
    }

    public static string GetIconName(uint type)
    {
        return _icons[type];
    }

    public static string GetIconNameXmas(uint type)
    {
        return _iconsXmas[type];
    }

    private void SetProgressBar(int level)
    {
        // Only turns bars on, the first level of them, capped at the bar count; e.g. level 3 with
        // five bars activates bars 0 to 2 and leaves the rest as they were.
        for (var i = 0; i < level && i < ProgressBar.Count; i++)
        {
            ProgressBar[i].SetActive(true);
        }
    }

    private void DispatchSwitchWeaponMessage(WeaponType weaponType, WeaponSlot weaponSlot)
    {
        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.CurrentMechContext;
        // Looks up the weapon currently in that slot and sends the request only when that entry is
        // not null; the indexer itself needs the slot's weapon index to be in range.
        int weaponIndex = mechContext.LeftWeaponIndex;

        if (weaponSlot == WeaponSlot.Right) weaponIndex = mechContext.RightWeaponIndex;
        var weaponContext = mechContext.Weapons[weaponIndex];

        if (weaponContext != null)
        {
            var eventArgs = new SwitchWeaponInSlotEventArgs(weaponType, weaponSlot);
            EventDispatcher.Instance.Dispatch("switchWeaponInSlot", eventArgs);
        }
    }

    private void OnWeaponInfo(EventArgs args)
    {
        var eventArgs = args as WeaponPanelWeaponInfoEventArgs;

        // Matching on both the weapon context reference and the slot limits the bar refresh to the
        // row the info was sent for.
        if (Weapon == eventArgs.Context && _slot == eventArgs.Slot)
        {
            SetProgressBar(eventArgs.UpgradeLevel);
        }
    }
}
