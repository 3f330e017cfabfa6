using PlayerIOClient;

/// <summary>
/// Turns "sv_text_message" into a "textReceived" event for the battle text lines.
/// </summary>
public class TextReceiveAction : IMessageAction
{
    public TextReceiveAction()
    {
    }

    public string Type
    {
        get
        {
            return MessagesID.TextMessage;
        }
    }

    public void UpdateAction(Message message)
    {
        EventDispatcher.Instance.Dispatch("textReceived", new TextReceivedEventArgs(message.GetString(0)));
    }

    public void InstantAction(Message message)
    {
        return;
    }
}
