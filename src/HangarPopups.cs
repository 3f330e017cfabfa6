/*
 * Keys PopupTrigger's show and hide tables for hangar popups.
 */
using UnityEngine;

public enum HangarPopups
{
    QuickEnergyPopup,
    LevelUpPopup,
    InviteFriensPopup,
    ConnectionFailedPopup,
    RateUsPopup,
    PowerUpEmptySlotPopup,
    LanguageChangePopup,
    ReplenishPopup
}
