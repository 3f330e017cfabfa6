/*
 * Energy data under the message type pl_energy_used, read from and written to a PlayerIO message
 * as int, float seconds and bool, in that order.
 */
using System;

public class EnergyMessage : BaseMessage {
	public int Energy;
	public TimeSpan TimeToRegenerate = TimeSpan.Zero;
	public bool Use;

	public EnergyMessage () : base("pl_energy_used") {
	}

	public EnergyMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);

		Energy = message.GetInt(0);
		TimeToRegenerate = TimeSpan.FromSeconds(message.GetFloat (1));
		Use = message.GetBoolean(2);
	}

	public override PlayerIOClient.Message GetMessage() {
		return PlayerIOClient.Message.Create(Type, Energy, (float)TimeToRegenerate.TotalSeconds, Use);
	}
}
