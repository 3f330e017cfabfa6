/*
 * Builds the scrolling list of weapon rows for one slot and handles stepping to the neighbouring
 * panels. A "weaponPanelWeaponUpdate" event, subscribed in Awake, carries the slot to show.
 * LoadWeapons points the rotation camera at that side, destroys the old rows and starts one
 * coroutine per weapon that creates, initialises and lays out a row. NextPanel and BackPanel send
 * "switchPanel" events chosen by the current slot, together with the armor or power-up info that
 * the target panel needs.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of weapon panel items.
/// </summary>
public class WeaponListView : MonoBehaviour, IEventListener
{
    public UIGrid Grid;
    public GameObject Prefab;

    public WeaponSlot Slot;

    public GameObject ScaleObject;

    public UIPanelNG ScrollList;
    public ChangeRotationCamera RotationCamera;

    private void Awake()
    {
        AddEventHandlers();
    }
    private void Start()
    {
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void LoadWeapons(WeaponSlot slot)
    {
        Slot = slot;

        // The right slot gives -1 and the left gives 1 before the camera is asked to change side.
        RotationCamera.Slot = Slot == WeaponSlot.Right ? -1 : 1;
        RotationCamera.ChangeSide();

        var player = PlayerIONetwork.Instance.Player;
        var mechContext = player.CurrentMechContext;
        var weapons = mechContext.Weapons;
        // Index of the weapon equipped in this slot; the row at that position is created selected.
        int index = slot == WeaponSlot.Left ? mechContext.LeftWeaponIndex : mechContext.RightWeaponIndex;

        DeleteItems();
        for (int i = 0; i < weapons.Count; i++)
        {
            var weapon = weapons[i];
            // Upgrade levels are stored two per weapon; e.g. weapon 3 with a slot value of 1 reads
            // entry 7.
            var upgradeLevel = (int)mechContext.WeaponUpgrades[i * 2 + (int)Slot];
            // For Cult bodies only weapons at upgrade level 5 are listed.
            if (mechContext.Body.Corporation == MechCorporation.Cult)
            {
                if (upgradeLevel != 5)
                {
                    continue;
                }
            }
            StartCoroutine(AddItem(weapon, upgradeLevel, i == index));
        }
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("weaponPanelWeaponUpdate", OnWeaponInfoReceived);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponPanelWeaponUpdate", OnWeaponInfoReceived);
    }

    public void NextPanel()
    {
        // The left slot steps forward to the armor panel and sends the current mech's body and
        // upgrade level; the right slot steps to the power-up panel, using the slot's numeric
        // value as the power-up index.
        if (Slot == WeaponSlot.Left)
        {
            EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("UpgradeArmorPanel"));
            var player = PlayerIONetwork.Instance.Player;
            var mechContext = player.Mechs[player.CurrentMechIndex];
            var body = mechContext.Body;
            var upgradeLevel = (int)mechContext.UpgradeLevel;
            EventDispatcher.Instance.Dispatch("armorPanelInfo", new ArmorPanelInfoEventArgs(body, upgradeLevel));
        }
        else
        {
            PowerUpSelected((int)Slot);
        }
    }

    public void BackPanel()
    {
        // Going back, the left slot goes to the power-up panel and the right slot goes to the
        // paint panel.
        if (Slot == WeaponSlot.Left)
        {
            PowerUpSelected((int)Slot);
        }
        else
        {
            EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("PaintPanel"));
        }
    }

    private void PowerUpSelected(int slot)
    {
        EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("UpgradePowerUpPanel"));
        EventDispatcher.Instance.Dispatch("powerupDeselectAll", new EventArgs());
        // Sends the chosen power-up at this index when the list is long enough and the entry is
        // set, and null otherwise, so the power-up panel receives an info event in both cases.
        if (PlayerIONetwork.Instance.Player.ChosenPowerUps.Count - 1 >= slot
            && PlayerIONetwork.Instance.Player.ChosenPowerUps[slot] != null)
        {
            EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(PlayerIONetwork.Instance.Player.ChosenPowerUps[slot], slot));
        }
        else
        {
            EventDispatcher.Instance.Dispatch("powerupPanelPowerUpInfo", new PowerUpPanelPowerUpInfo(null, slot));
        }
    }

    private void OnWeaponInfoReceived(EventArgs args)
    {
        var eventArgs = args as WeaponPanelWeaponInfoEventArgs;
        LoadWeapons(eventArgs.Slot);
    }

    private void DeleteItems()
    {
        var gridTranform = Grid.transform;
        // Iterates from the end; Destroy takes effect only after the current update, so the
        // children are still counted during the loop.
        for (int i = gridTranform.childCount - 1; i >= 0; i--)
        {
            Destroy(gridTranform.GetChild(i).gameObject);
        }
    }

    private IEnumerator AddItem(WeaponContext weapon, int upgradeLevel, bool selected)
    {
        var newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
        var weaponItem = newItem.GetComponent<WeaponListItem>();
        weaponItem.Init(weapon.Name, weapon, selected, upgradeLevel, Slot);
        // Waiting for the end of the frame lets the deferred Destroy calls from DeleteItems
        // complete before the grid lays out its children.
        yield return new WaitForEndOfFrame();
        Grid.Reposition();
    }
}
