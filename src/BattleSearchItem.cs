using Assets.Scripts.Network;
using UnityEngine;

/// <summary>
/// An item of the battle search list: a player of the level room, or a friend.
/// </summary>
public class BattleSearchItem : MonoBehaviour
{
    public UILabel Name;
    public SyncPlayer Player;

    public void Init(SyncPlayer player)
    {
        Player = player;
        Name.text = player.UserName;
    }
}
