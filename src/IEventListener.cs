/// <summary>
/// An object that hooks its handlers to the EventDispatcher and unhooks them again.
/// </summary>
public interface IEventListener
{
    void AddEventHandlers();
    void RemoveEventHandlers();
}
