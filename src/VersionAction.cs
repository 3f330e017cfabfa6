using PlayerIOClient;
using UnityEngine;

/// <summary>
/// The service room's answer to AskVersionMessage: true when it accepts this client's protocol
/// version, which lets the game go on to the Hangar.
/// </summary>
public class VersionAction : IMessageAction
{
    public VersionAction()
    {
    }

    public string Type
    {
        get
        {
            return "pl_ask_version";
        }
    }

    public void UpdateAction(Message message)
    {
        if (message.GetBoolean(0))
        {
            PlayerIONetwork.Instance.OnVersionIsCorrect();
        }
        else
        {
            Debug.LogError("The server does not accept protocol version " + MessagesID.ProtocolVersion);
        }
    }

    public void InstantAction(Message message)
    {
    }
}
