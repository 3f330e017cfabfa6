/// <summary>
/// Robot movement mode. Static is 0, so default event args stop the robots.
/// </summary>
public enum MovementState
{
    Static = 0,
    Battle
}
