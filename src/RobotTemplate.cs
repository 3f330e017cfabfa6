/// <summary>
/// A robot chosen for preview; nothing reads its members.
/// </summary>
public class RobotTemplate
{
}
