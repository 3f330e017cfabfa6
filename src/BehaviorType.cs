/// <summary>
/// Who drives a battle player. DirectControl is 0, the default for the local player.
/// </summary>
public enum BehaviorType
{
    DirectControl = 0,
    RemoteControl,
    LocalControl
}
