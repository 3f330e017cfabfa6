/*
 * Builds event data from a user equipment message. It gets the mech context for the message's mech
 * id from ItemsConstructor's MechConstructor Instance. It writes the skin, gear levels and weapon
 * indices onto that context, then copies the user id, level and name. The parameterless
 * constructor leaves every property at its default.
 */
using System;

public class EquipmentResponseEventArgs : EventArgs
{
	public EquipmentResponseEventArgs()
	{
	}

	public EquipmentResponseEventArgs(UserEquipmentResponseMessage message)
	{
		MechConstructor instance = ItemsConstructor<MechConstructor, MechContext>.Instance;
		this.MechContext = instance.GetContext(message.MechId);
		this.MechContext.SkinId = message.SkinId;
		this.MechContext.UpgradeLevel = message.GearLevel;
		this.MechContext.WeaponUpgrades = message.GearLevels;
		this.MechContext.LeftWeaponIndex = message.LeftWeaponIndex;
		this.MechContext.RightWeaponIndex = message.RightWeaponIndex;
		this.ConnectUserId = message.ConnectUserId;
		this.Level = message.Level;
		this.UserName = message.UserName;
	}

	public MechContext MechContext { get; set; }

	public string ConnectUserId { get; set; }

	public uint Level { get; set; }

	public string UserName { get; set; }
}
