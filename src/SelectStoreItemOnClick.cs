using UnityEngine;

/// <summary>
/// Handler for click event on the store item
/// </summary>
public class SelectStoreItemOnClick : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Component with the store item script
    /// </summary>
    public StoreItem StoreItem;

    /// <summary>
    /// Handles the click event. Dispatches ItemSelected event
    /// </summary>
	private void OnClick()
    {
        // Every store item receives this broadcast; each one compares the object with itself in
        // OnSelected.
        EventDispatcher.Instance.Dispatch("storeItemSelected", new ItemSelectedEventArgs(gameObject));
    }

    // Use this for initialization
    private void Start()
    {
        // StoreItem is read in Start and replaces any value set in the inspector.
        StoreItem = GetComponent<StoreItem>();
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// Adds the event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("storeItemSelected", OnSelected);
    }

    /// <summary>
    /// Removes the event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("storeItemSelected", OnSelected);
    }

    /// <summary>
    /// Called when the ItemSelected event dispatched. Calls OnSelected event of StoreItem
    /// </summary>
    /// <param name="args">Should be of type ItemSelectedEventArgs</param>
    private void OnSelected(System.EventArgs args)
    {
        ItemSelectedEventArgs eventArgs = args as ItemSelectedEventArgs;
        GameObject gameObject = eventArgs.SelectedObject;

        // Only the item whose own GameObject was clicked responds.
        bool result = gameObject == this.gameObject;
        if (result)
        {
            StoreItem.OnSelected();
        }
    }
}
