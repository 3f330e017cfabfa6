using Assets.Scripts.Network;
using System.Linq;
using UnityEngine;

/// <summary>
/// The "new" badge of a weapon list item, shown while the weapon's upgrade is unread.
/// </summary>
public class WeaponItemNewIcon : MonoBehaviour
{
    public GameObject Icon;

    public void Refresh()
    {
        var player = PlayerIONetwork.Instance.Player;
        int index = GetComponent<WeaponListItem>().GetWeaponIndex();
        var unreadContext = player.MechsUnread.FirstOrDefault(o => o.Mechid == player.CurrentMechContext.Name);
        Icon.SetActive(unreadContext != null && index >= 0 && unreadContext.WeaponsUpgrades.Count > index && unreadContext.WeaponsUpgrades[index]);
    }
}
