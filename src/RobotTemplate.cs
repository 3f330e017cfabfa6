/// <summary>
/// A robot chosen for preview.
/// </summary>
public class RobotTemplate
{
}
