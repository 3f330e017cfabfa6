/*
 * Reads and writes the equipment answer as a flat Player.IO message: eight fixed fields by
 * position, then any number of gear levels. The reading constructor and GetMessage use the same
 * field order.
 */
using System.Collections.Generic;

/// <summary>
/// A player's name, level and mech. GearLevels travel last, one value each, to the end of the
/// message.
/// </summary>
public class UserEquipmentResponseMessage : BaseMessage {
	public string ConnectUserId;
	public string UserName;
	public string MechId;
	public string SkinId;
	public uint GearLevel;
	public uint Level;
	public int LeftWeaponIndex;
	public int RightWeaponIndex;
	public List<uint> GearLevels = new List<uint>();

	public UserEquipmentResponseMessage () : base("pl_user_eq_rp") {
	}

	public UserEquipmentResponseMessage (PlayerIOClient.Message message) : this() {
		ValidateType(message);
		ConnectUserId = message.GetString(0);
		UserName = message.GetString(1);
		MechId = message.GetString(2);
		SkinId = message.GetString(3);
		GearLevel = message.GetUInt(4);
		Level = message.GetUInt(5);
		LeftWeaponIndex = message.GetInt(6);
		RightWeaponIndex = message.GetInt(7);
		// Every entry from index 8 up to Count is a gear level. A message of exactly 8 entries
		// leaves the list empty, and one of 11 gives three levels.
		for (int i = 8; i < message.Count; i++) {
			GearLevels.Add(message.GetUInt(i));
		}
	}

	public override PlayerIOClient.Message GetMessage() {
		var message = PlayerIOClient.Message.Create(Type, ConnectUserId, UserName, MechId, SkinId, GearLevel, Level, LeftWeaponIndex, RightWeaponIndex);
		foreach (uint gearLevel in GearLevels) {
			message.Add(gearLevel);
		}
		return message;
	}
}
