using UnityEngine;

/// <summary>
/// One filter tab; Active marks it as the selected one, and only one should be selected at a time.
/// </summary>
public class FilterMessageItem : MonoBehaviour {

    public Filter FilterItem; // Item filter
    public UIMultiSprite Background; // Background of item
    public bool Active; // Activity

    // Set state of item
    public void SetState(bool state)
    {
        Active = state;
        Background.gameObject.SetActive(state);
    }

    // Click on Filter Message Item 
    public void OnRelease()
    {
        // if item is already active, then the event does not call
        if (Active) return;

        // Call event click on filter button
        EventDispatcher.Instance.Dispatch("filterOnClick", new FilterEventArgs(this));
    }
}
