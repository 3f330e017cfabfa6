using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the tab highlight from the old tab to the new one when a filter is clicked.
/// </summary>
public class FilterMessages : MonoBehaviour, IEventListener
{
    #region MEMBERS
    public List<FilterMessageItem> Filter; // List of items
    #endregion MEMBERS 
    #region IEventListener Members

    // Add event handlers
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("filterOnClick", ChangeFilter);
    }

    // Remove event handlers
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("filterOnClick", ChangeFilter);
    }

    #endregion IEventListener Members

    private void OnEnable()
    {
        AddEventHandlers();
    }

    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    // Changing the filter (event handler)
    private void ChangeFilter(EventArgs args)
    {
        // Convert event args FilterEventArgs
        FilterMessageItem filterItem = (args as FilterEventArgs).Item;

        // Take an active item and change the filter with coroutine
        foreach (FilterMessageItem f in Filter)
        {
            if (f.Active)
            {
                StartCoroutine(ChangeImage(f, filterItem));
                break;
            }
        }
    }

    // Change filter Item (Coroutine)
    private IEnumerator ChangeImage(FilterMessageItem oldActive, FilterMessageItem newActive)
    {
        // Shows the new highlight first and hides the old one a frame later, so no frame shows
        // neither tab selected.
        newActive.SetState(true);
        yield return new WaitForEndOfFrame();
        oldActive.SetState(false);
    }
}
