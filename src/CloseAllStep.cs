/*
 * Hides every tutorial step object and then their enclosing group when the "closeSmuggler" event
 * is dispatched. The handler is added in Start and removed in OnDestroy, so once Start has run it
 * keeps listening while the component is disabled.
 */
using UnityEngine;

/// <summary>
/// Creation Date:   27-09-2013 14:54:59
/// Description:     Cierra todos los pasos
/// </summary>
public class CloseAllStep : MonoBehaviour, IEventListener
{
    public GameObject[] Steps;
    public GameObject GroupStep;

	/// <summary>
	/// Steps are turned off one by one before GroupStep, so a null entry in Steps throws and leaves
	/// the group shown.
	/// </summary>
	private void CloseStepAll()
    {
        for (int i = 0; i < Steps.Length; i++)
        {
            Steps[i].SetActive(false);
        }
        
        GroupStep.SetActive(false);
    }

    private void Start()
    {
        AddEventHandlers();
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("closeSmuggler", OnCloseSmuggler);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("closeSmuggler", OnCloseSmuggler);
    }

    private void OnCloseSmuggler(System.EventArgs args)
    {
        CloseStepAll();
    }
}
