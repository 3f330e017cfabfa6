/*
 * Builds and maintains one row in the mech store list. Init fills the name, the localized
 * corporation and the logo, and can also add a status icon. While the row exists it listens for
 * the store's selection events, so that only the clicked row stays highlighted. It also listens
 * for "buyRobot" and "unlockedRobot", so that the status icon stays in step with the player's
 * owned and unlocked mechs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MechStoreListView reads this payload on "selectMechInStore" to choose which row is selected when
/// it is next enabled.
/// </summary>
public class MechContextEventArgs : System.EventArgs
{
	public MechContext Context;

	public MechContextEventArgs(MechContext context)
	{
		Context = context;
	}
}

public class MechStoreItem : MonoBehaviour, IEventListener
{
	public UILabel Name;
	public UILabel Corporation;
	public UISprite Logo;
	
	public UISprite StatusIcon;
	public MechContext Context;
	public GameObject Selection;
	public bool StatusIconShow = true;
	
	public void Init( MechContext context )
	{
		// The localized table is rebuilt on every Init. The two old-rusty keys share one localized
		// name.
		_corporations = new Dictionary<string, string>()
		{
			{ "legion",         StringLocalization.Instance.Get("Body-Legion-Corporation") },
			{ "techno",         StringLocalization.Instance.Get("Body-Technocrats-Corporation") },
			{ "cult",           StringLocalization.Instance.Get("Body-Cult-Corporation") },
			{ "old-rusty",      StringLocalization.Instance.Get("Body-OldRasty-Corporation") },
			{ "old-rusty-xmas", StringLocalization.Instance.Get("Body-OldRasty-Corporation") },
			{ string.Empty, "Unknown" }
		};
		
		string corporation = context.Body.Corporation ?? string.Empty;
		Name.text = context.Body.Name;
		// A null corporation is coalesced to the empty key, which shows "Unknown". Any corporation
		// string that is not a key makes the indexer throw KeyNotFoundException.
		Corporation.text = _corporations[corporation];
		Logo.spriteName = GetLogo( corporation );
		Logo.MakePixelPerfect();
		
		Context = context;
	}
	
	public void Init( MechContext context, string status )
	{
		Init(context);
		var hasStatus = !string.IsNullOrEmpty( status );
		// The icon appears only when there is a status and StatusIconShow is true.
		StatusIcon.gameObject.SetActive( hasStatus && StatusIconShow );
		if ( hasStatus )
		{
			StatusIcon.spriteName = GetLogo( status );
			StatusIcon.MakePixelPerfect();
		}
	}
	
	public void OnClick()
	{
		// Every listening row, this one included, clears its selection through DeselectAll. This
		// row's highlight is set after the dispatch so that the dispatch does not clear it.
		EventDispatcher.Instance.Dispatch( "mechStoreItemClicked", new ItemClickedEventArgs<MechStoreItem>( this ) );
		SetActiveSelection( true );
	}
	
	public void Select()
	{
		Name.color = new Color( 1, 0, 0 );
		SetActiveSelection( true );
		Debug.Log("Selected: " + Context.Name);
	}
	
	public void Deselect()
	{
		Name.color = new Color( 1, 1, 1 );
		SetActiveSelection( false );
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "mechStoreDeselectAll", OnDeselect );
		EventDispatcher.Instance.AddEventHandler( "mechStoreItemClicked", DeselectAll );
		EventDispatcher.Instance.AddEventHandler( "buyRobot", UpdateStatus );
		EventDispatcher.Instance.AddEventHandler( "unlockedRobot", UpdateUnlockedStatus );
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "mechStoreDeselectAll", OnDeselect );
		EventDispatcher.Instance.RemoveEventHandler( "mechStoreItemClicked", DeselectAll );
		EventDispatcher.Instance.RemoveEventHandler( "buyRobot", UpdateStatus );
		EventDispatcher.Instance.RemoveEventHandler( "unlockedRobot", UpdateUnlockedStatus );
	}
	
	private void OnDeselect( System.EventArgs args )
	{
		Deselect();
	}
	
	private void DeselectAll( System.EventArgs args )
	{
		SetActiveSelection( false );
	}
	
	public void SetActiveSelection( bool active )
	{
		if ( Selection == null ) {
			return;
		}
		
		Selection.SetActive( active );
	}
	
	private void Start()
	{
		AddEventHandlers();		
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	/// <summary>
	/// Any type that is not a key falls back to "icon-legion", including the old-rusty
	/// corporations.
	/// </summary>
	public static string GetLogo( string type )
	{
		string logo = "icon-legion";
		if ( _icons.ContainsKey( type ) ) {
			logo = _icons[type];
		}
		return logo;
	}
	
	private void UpdateStatus( System.EventArgs args )
	{
		if ( Context == null ) {
			return;
		}
		
		var mechs = PlayerIONetwork.Instance.Player.Mechs;
		// The match is by body Id, not by mech name.
		var mech = mechs.Find( o => o.Body.Id.Equals( Context.Body.Id ) );
		if ( mech == null )
		{
			int unlockLevel = Context.Body.UnlockLevel;
			// A mech stays locked only while its unlock level is above the player's level and
			// UnlockedItem.OnUnlockedBuy returns false.
			if ( unlockLevel > PlayerIONetwork.Instance.Player.Level && !UnlockedItem.OnUnlockedBuy( Context ) )
			{
				StatusIcon.spriteName = GetLogo( MechStoreItemStatus.Locked );
				StatusIcon.MakePixelPerfect();
				StatusIcon.gameObject.SetActive( true );
			}
			else
			{
				// For a mech that is not owned and not locked, the unread flag decides between the
				// New icon and no icon.
				var mechUnread = PlayerIONetwork.Instance.Player.MechsUnread.FirstOrDefault( o => o.Mechid == Context.Name );
				if ( mechUnread.NewMech )
				{
					StatusIcon.spriteName = GetLogo( MechStoreItemStatus.New );
				}
				else
				{
					StatusIcon.gameObject.SetActive( false );
				}
				StatusIcon.MakePixelPerfect();
			}
		}
		else
		{
			StatusIcon.spriteName = GetLogo( MechStoreItemStatus.Bought );
			StatusIcon.gameObject.SetActive( true );
		}
	}
	
	private void UpdateUnlockedStatus( System.EventArgs args )
	{
		var context = ( args as MechStorePanelInfoEventArgs ).Context;
		// The comparison is by reference, so only the row holding the same context object reacts.
		if ( context != Context ) {
			return;
		}
		
		StatusIcon.spriteName = GetLogo( MechStoreItemStatus.Bought );
		StatusIcon.MakePixelPerfect();
		// The sprite is switched to the bought icon but left hidden.
		StatusIcon.gameObject.SetActive( false );
	}
	
	private static Dictionary<string,string> _icons = new Dictionary<string, string>()
	{
		{ MechCorporation.Legion, "icon-legion" },
		{ MechCorporation.Technocrat, "icon-techno" },
		{ MechCorporation.Cult, "icon-cult" },
		{ MechStoreItemStatus.Bought, "icon-buyed-item" },
		{ MechStoreItemStatus.Locked, "icon-locked-item" },
		{ MechStoreItemStatus.New, "icon-new-messages" },
	};
	
	Dictionary<string,string> _corporations = new Dictionary<string, string>();
}
