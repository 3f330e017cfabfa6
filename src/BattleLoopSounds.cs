/*
 * Plays a jammed-weapon loop while a slot is locked down. The on event starts the sound for its
 * slot, the off event stops it, and "endGame" stops both. Slot 0 maps to the left weapon and any
 * other slot number maps to the right.
 */
using System;
using UnityEngine;

public class BattleLoopSounds : MonoBehaviour, IEventListener {
    public AudioSource LeftWeaponJammed;
    public AudioSource RightWeaponJammed;

    private void Start() {
        AddEventHandlers();
    }

    private void OnDestroy() {
        RemoveEventHandlers();
    }

    #region IEventListener implementation

    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler("battleLockDownLoopOn", OnLockOn);
        EventDispatcher.Instance.AddEventHandler("battleLockDownLoopOff", OnLockOff);
        EventDispatcher.Instance.AddEventHandler("endGame", OnEnd);
    }

    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler("battleLockDownLoopOn", OnLockOn);
        EventDispatcher.Instance.RemoveEventHandler("battleLockDownLoopOff", OnLockOff);
        EventDispatcher.Instance.RemoveEventHandler("endGame", OnEnd);
    }

    #endregion

    private void OnLockOn(EventArgs args) {
        var lockDownArgs = args as BattleLockDownEventArgs;
        if (lockDownArgs.Slot == 0) {
            LeftWeaponJammed.Play();
        } else {
            RightWeaponJammed.Play();
        }
    }

    private void OnLockOff(EventArgs args) {
        var lockDownArgs = args as BattleLockDownEventArgs;

        if (lockDownArgs.Slot == 0) {
            LeftWeaponJammed.Stop();
        } else {
            RightWeaponJammed.Stop();
        }
    }

    /// <summary>
    /// Stops both sources whatever their state, so no jam loop keeps playing after the battle.
    /// </summary>
    private void OnEnd(EventArgs args) {
        LeftWeaponJammed.Stop();
        RightWeaponJammed.Stop();
    }
}
