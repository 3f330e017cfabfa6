using System;

/// <summary>
/// A typed room message; subclasses read their values from a server message and write them back in
/// the same order in GetMessage.
/// </summary>
public abstract class BaseMessage {
	private readonly string _type;

	protected BaseMessage (string type) {
		_type = type;
	}

	public string Type {
		get {
			return _type;
		}
	}

	protected void ValidateType (PlayerIOClient.Message message) {
		if (message.Type != Type) {
			throw new ArgumentException("Expected message type " + Type + ", got " + message.Type);
		}
	}

	public abstract PlayerIOClient.Message GetMessage();
}
