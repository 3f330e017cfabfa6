/*
 * Selectable mech entry with a radio-style highlight. Clicking broadcasts smugglerMechItemClicked,
 * each subscribed item clears its highlight on that event, and the clicked item sets its own
 * highlight after the dispatch call.
 */
using UnityEngine;

public class SmugglerMechItem : MonoBehaviour
{
	public UISprite Flag;

	public GameObject Selection;

	public MechContext Context
	{
		get;
		set;
	}

	void Start()
	{
		AddEventHandlers();
	}
	
	void OnDestroy()
    {
		RemoveEventHandlers();
    }
    
	/// <summary>
	/// context and its Body must be non-null; the item starts unselected.
	/// </summary>
	public void Init(MechContext context)
	{
		Context = context;
		
		Flag.spriteName = Context.Body.Icon;
		
		SetActiveSelection(false);
	}
	
	// EventHandlers
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("smugglerMechItemClicked", DeselectAll);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("smugglerMechItemClicked", DeselectAll);
	}
	
	private void DeselectAll(System.EventArgs args)
	{
		SetActiveSelection(false);
	}
    
	public void OnClick()
	{
		// This item also handles the event and clears itself, so its highlight is set after the
		// dispatch.
		EventDispatcher.Instance.Dispatch("smugglerMechItemClicked", new ItemClickedEventArgs<SmugglerMechItem>(this));
	
		SetActiveSelection(true);
	}
    
    public void Select()
    {
    	SetActiveSelection(true);
    }
    
    public void Deselect()
    {
    	SetActiveSelection(false);
    }
    
    public void SetActiveSelection(bool active)
	{
		// Items without a Selection object ignore selection changes.
		if (Selection == null)
		{
			return;
		}
		Selection.SetActive(active);
	} 
    
}
