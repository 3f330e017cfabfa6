/// <summary>
/// A message shown in the info hub.
/// </summary>
public interface InfoMessage
{
}
