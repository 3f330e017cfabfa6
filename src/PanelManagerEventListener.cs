/*
 * Maps dispatcher events to PanelManager. "switchPanel" switches by name,
 * "switchPanelToPreviousPanel" goes back, and "clearPanelManagerStack" empties the history. The
 * manager comes from the inspector or is found in parent objects.
 */
using UnityEngine;

public class PanelManagerEventListener : MonoBehaviour, IEventListener
{
	public PanelManager PanelManager;
	
	public void Awake() //Start() will be to late for event handlers
	{
		if(this.PanelManager == null)
			this.PanelManager = NGUITools.FindInParents<PanelManager>(this.gameObject);
		
		AddEventHandlers();
	}
	
    public void AddEventHandlers()
    {
		EventDispatcher.Instance.AddEventHandler("switchPanel", OnSwitchPanel);
		EventDispatcher.Instance.AddEventHandler("switchPanelToPreviousPanel", OnBackPanel);
		EventDispatcher.Instance.AddEventHandler("clearPanelManagerStack", OnClearPanelManagerStack);
    }

    public void RemoveEventHandlers()
    {
		EventDispatcher.Instance.RemoveEventHandler("switchPanel", OnSwitchPanel);
		EventDispatcher.Instance.RemoveEventHandler("switchPanelToPreviousPanel", OnBackPanel);
		EventDispatcher.Instance.RemoveEventHandler("clearPanelManagerStack", OnClearPanelManagerStack);
    }

    public void OnSwitchPanel(System.EventArgs args)
    {
        // The args must be a SwitchPanelEventArgs; any other type leaves e null.
        var e = args as SwitchPanelEventArgs;
        this.PanelManager.SwitchTo(e.PanelName);  
    }

    public void OnBackPanel(System.EventArgs args)
    {
        this.PanelManager.SwitchToBack();    
    }

    private void OnClearPanelManagerStack(System.EventArgs args)
    {
        this.PanelManager.ClearStack();    
    }
    
    void OnDestroy()
    {
        // Unregisters so the dispatcher no longer calls handlers on this destroyed object.
        RemoveEventHandlers(); 
    }
}
