/*
 * When enabled, shows the icon of the weapon equipped in this button's slot (0 for the left
 * weapon, any other value for the right), using WeaponListItem's shared icon table.
 */
using Assets.Scripts.Network;

using UnityEngine;

public class WeaponButton : MonoBehaviour
{
    public UISprite Preview;
    public int Slot;
    public void OnEnable()
    {
        OnWeaponInfo();
    }

    private void OnWeaponInfo()
    {
        var current = PlayerIONetwork.Instance.Player.CurrentMechContext;
        int index = Slot == 0 ? current.LeftWeaponIndex : current.RightWeaponIndex;
        var weapon = current.Weapons[index];
        Preview.spriteName = WeaponListItem.GetIconName(weapon.Type);
        Preview.MakePixelPerfect();
    }
}
