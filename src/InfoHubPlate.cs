/*
 * Scene component that is itself an InfoMessage reporting FriendRequest type.
 */
using UnityEngine;

public class InfoHubPlate : MonoBehaviour, InfoMessage
{
    public InfoMessage InfoMessage;

    public InfoMessageType Type
    {
        get { return InfoMessageType.FriendRequest; }
    }
}
