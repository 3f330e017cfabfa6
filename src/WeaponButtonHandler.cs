/*
 * Connects battle UI buttons to the local player's WeaponManager. Press and release go to slot 0
 * (left) or slot 1 (right), and restore buttons restore a weapon. The manager arrives through the
 * "weaponInitialized" event, and only for a player under DirectControlBehavior, so button calls
 * before that event find it unset. Restore buttons are shown and hidden by events that index
 * RestoreButtons by slot.
 */
using UnityEngine;
using PlayerIOClient;
using System;
using System.Collections.Generic;

public class WeaponButtonHandler : MonoBehaviour
{
    [HideInInspector]
    public WeaponManager WeaponManager { private get; set; }
    public Transform Interface;
    public List<GameObject> RestoreButtons = new List<GameObject>();

    private bool _isTrain;
    private int _restorePressedCount = 0;

    public void Init()
    {
    }

    public void OnWeaponInitalized(EventArgs args)
    {
        var weaponInitalizedArgs = args as WeaponInitalizedEventArgs;

        var battlePlayer = weaponInitalizedArgs.Player;

        // Other behaviours are ignored, so only a directly controlled player supplies a manager.
        if (battlePlayer.Behavior is DirectControlBehavior)
        {
            var behavior = battlePlayer.Behavior as DirectControlBehavior;
            WeaponManager = behavior.WeaponManager;

            Init();
        }
    }

    void LeftWeaponPressed()
    {
        WeaponManager.OnPress(0);
    }

    void LeftWeaponReleased()
    {
        WeaponManager.OnRelease(0);
    }

    void RightWeaponPressed()
    {
        WeaponManager.OnPress(1);
    }

    void RightWeaponReleased()
    {
        WeaponManager.OnRelease(1);
    }

    void OnRestore(WeaponSlot slot)
    {
        var hardCurrency = PlayerIONetwork.Instance.Player.HardCurrency;

        // Restores in training are free and skip the currency and counter updates.
        if (_isTrain)
        {
            WeaponManager.OnRestore(slot);
            return;
        }

        // With no hard currency, the press does nothing.
        if (hardCurrency > 0)
        {
            // The counter advances only when the PlayerPrefs tutorial step (default 1) equals
            // NoTutorial and the replenish flag is unset. The running count is copied to the
            // player.
            if (PlayerPrefs.GetInt("TutorialStep", 1) == (int)TutorialSteps.NoTutorial && !PlayerIONetwork.Instance.Player.ReplenishHardCurrencyDone)
            {
                _restorePressedCount++;
                PlayerIONetwork.Instance.Player.RestorePressedCount = _restorePressedCount;
            }

            // One unit of hard currency is spent and saved before the restore runs.
            PlayerIONetwork.Instance.Player.HardCurrency -- ;
            PlayerIONetwork.Instance.Player.SaveToDb();
            Debug.Log("restore");
            WeaponManager.OnRestore(slot);
        }
        
    }

    void OnRestoreLeft()
    {
        OnRestore(WeaponSlot.Left);
    }

    void OnRestoreRight()
    {
        OnRestore(WeaponSlot.Right);
    }

    void OnShowRestoreButton(EventArgs args)
    {
        var slotArgs = args as RestoreButtonEventArgs;
        // The slot number indexes RestoreButtons, so the list needs an entry for each slot.
        RestoreButtons[slotArgs.GetSlot()].SetActive(true);
    }

    void OnHideRestoreButton(EventArgs args)
    {
        var slotArgs = args as RestoreButtonEventArgs;
        RestoreButtons[slotArgs.GetSlot()].SetActive(false);
    }

    void Awake()
    {
        EventDispatcher.Instance.AddEventHandler("weaponInitialized", OnWeaponInitalized);
        EventDispatcher.Instance.AddEventHandler("showRestoreButton", OnShowRestoreButton);
        EventDispatcher.Instance.AddEventHandler("hideRestoreButton", OnHideRestoreButton);

        // Training mode is read once, in Awake.
        _isTrain = PlayerIONetwork.Instance.IsTrain;
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("weaponInitialized", OnWeaponInitalized);
        EventDispatcher.Instance.RemoveEventHandler("showRestoreButton", OnShowRestoreButton);
        EventDispatcher.Instance.RemoveEventHandler("hideRestoreButton", OnHideRestoreButton);
    }
    
}
