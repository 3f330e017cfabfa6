/// <summary>
/// Tells the service room which protocol version this client speaks.
/// </summary>
public class AskVersionMessage : BaseMessage {
	public uint Version;

	public AskVersionMessage () : base("pl_ask_version") {
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, Version);
	}
}
