/// <summary>
/// How a robot is painted: plain diffuse, with the hangar or battle reflection, or locked.
/// </summary>
public enum RobotMaterial
{
	Default,
	Hangar,
	Fight,
	Locked
}
