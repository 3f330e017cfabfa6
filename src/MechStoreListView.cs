/*
 * Fills the mech store grid once in Awake, with one MechStoreItem for each non-cult, non-old-rusty
 * mech. It selects a row every time the view is enabled. The mech to select can be queued
 * beforehand through "selectMechInStore", which is listened to only after Init is called.
 * Otherwise the first row is selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MechStoreListView : MonoBehaviour, IEventListener
{
	public UIGrid Grid;
	public GameObject Prefab;
	public GameObject ScaleObject;
	public UIPanelNG ScrollList;
	
	private const float SCROLL_POSITION_Y = -85;
	private const float SCROLL_CLIPPING_Y = -220;
	private MechContext _selectMechOnLoad = null;

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "selectMechInStore", OnSelectMech );
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "selectMechInStore", OnSelectMech );
	}	
	
	void Awake()
	{
		LoadMechs();
	}
	
	public void Init()
	{
		AddEventHandlers();
	}
	
	void Start()
	{
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	private void OnSelectMech( System.EventArgs args )
	{
		// The queued mech is stored and used only at the next OnEnable.
		_selectMechOnLoad = ( args as MechContextEventArgs ).Context;
	}
	
	private void OnEnable()
	{
		ShangePosition();
		// The rows exist by this point because StartCoroutine runs AddItem up to its first yield
		// during Awake. GetComponentsInChildren skips inactive rows, and an empty grid makes
		// childrens[0] throw.
		var childrens = Grid.gameObject.GetComponentsInChildren<MechStoreItem>();
		var firstItem = childrens[0];
		if ( _selectMechOnLoad != null ) {
			foreach ( var item in childrens ) {
				if ( item.Context.Body.Id == _selectMechOnLoad.Body.Id ) {
					firstItem = item;
					break;
				}
			}
		}
		_selectMechOnLoad = null;
		// All rows are cleared first; OnClick then selects the chosen row and raises
		// "mechStoreItemClicked".
		EventDispatcher.Instance.Dispatch( "mechStoreDeselectAll", null );
		firstItem.OnClick();
		firstItem.SetActiveSelection( true );
	}
	
	private void ShangePosition()
	{
		Vector3 position = ScrollList.transform.localPosition;
		// The panel's y and the clip centre's y are reset to fixed values, which scrolls the list
		// back to its starting place; x, z and the clip size are kept.
		ScrollList.transform.localPosition = new Vector3( position.x, SCROLL_POSITION_Y, position.z );
		
		Vector4 range = ScrollList.clipRange;
		ScrollList.clipRange = new Vector4( range.x, SCROLL_CLIPPING_Y, range.z, range.w );
	}
	
	private void LoadMechs()
	{
		MechConstructor mechConstructor = MechConstructor.Instance;
		
		foreach ( var mechContext in mechConstructor.GetContexts() )
		{
			// Mechs with no corporation, cult mechs and both old-rusty variants are left out of
			// the store.
			if ( mechContext.Value.Body.Corporation == null || mechContext.Value.Body.Corporation == MechCorporation.Cult ||
				mechContext.Value.Body.Corporation == MechCorporation.OldRusty || mechContext.Value.Body.Corporation == MechCorporation.OldRustyXmas) continue ;
			
				StartCoroutine( AddItem( mechContext.Value ) );
		}
	}
	
	private IEnumerator AddItem( MechContext mechContext )
	{
		// add gameObject
		var newItem = NGUITools.AddChild( Grid.gameObject, Prefab );
		newItem.name = mechContext.Name;
		
		// send info to component item
		var mechItem = newItem.GetComponent<MechStoreItem>();
		if ( mechItem != null ) {
			string status = string.Empty;
			uint level = PlayerIONetwork.Instance.Player.Level;
			var mechs = PlayerIONetwork.Instance.Player.Mechs;
			foreach ( var mech in mechs )
			{
				if ( mech.Body.Id.Equals( mechContext.Body.Id ) )
				{
					status = MechStoreItemStatus.Bought;
					break;
				}
			}
			
			if ( string.IsNullOrEmpty( status ) )
			{
				bool locked = mechContext.Body.UnlockLevel > level;
				if ( locked && !UnlockedItem.OnUnlockedBuy( mechContext ) )
				{
					status = MechStoreItemStatus.Locked;
				}
			}
			
			// The New status overrides both Bought and Locked. For example, an owned mech with
			// NewMech set shows the New icon.
			var mechUnread = PlayerIONetwork.Instance.Player.MechsUnread.FirstOrDefault( o => o.Mechid == mechContext.Name );
			if ( mechUnread.NewMech )
			{
				status = MechStoreItemStatus.New;
			}
			
			mechItem.Init( mechContext, status );
		}
		
		// Only the layout waits for the end of the frame; the row itself has already been created
		// and initialised.
		yield return new WaitForEndOfFrame();
		Grid.Reposition();
	}
}
