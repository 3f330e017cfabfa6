/*
 * Each time it is enabled, rebuilds a grid listing the player's cult mechs that have an
 * un-upgraded weapon in both the left and the right slot. The old rows are destroyed, and a
 * SmugglerMechItem is added for each matching mech. The first row created is remembered in
 * _firstItem, which is reset on every rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponScrollList : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject Prefab;
	private SmugglerMechItem _firstItem;
	
	void OnEnable()
	{
		LoadMechsCult();
	}
	
	private void LoadMechsCult()
	{
		RemoveItems();
		_firstItem = null;
		var playerIoInstance = PlayerIONetwork.Instance;
		var player = playerIoInstance.Player;
		foreach(var mech in player.Mechs)
		{
			if ( mech.Body.Corporation == MechCorporation.Cult )
			{
				// Both slots must pass, but each may be satisfied by a different weapon.
				if ( ExistWeapons( mech, WeaponSlot.Left ) && ExistWeapons( mech, WeaponSlot.Right ) )
				{
					StartCoroutine( AddItem( mech ) );
				}
			}
		}
	}
	
	private IEnumerator AddItem( MechContext mechContext )
	{
		var newItem = NGUITools.AddChild( Grid.gameObject, Prefab );
		newItem.name = mechContext.Name;
		
		// send info to component item
		var mechItem = newItem.GetComponent<SmugglerMechItem>();
		if ( mechItem != null ) {
			mechItem.Init( mechContext );
			
			if ( _firstItem == null ) {
				_firstItem = mechItem;			
			}
		}
		
		yield return new WaitForEndOfFrame();
		Grid.Reposition();
	}
	
	private void RemoveItems()
	{
		var childrens = new List<Transform>();
		for ( int i = 0; i < Grid.transform.childCount; i++ ) {
			childrens.Add( Grid.transform.GetChild( i ) );
		}
		
		foreach ( var item in childrens ) {
			Destroy( item.gameObject );
		}
	}
	
	private bool ExistWeapons( MechContext mechContext, WeaponSlot slot )
	{
		var weapons = mechContext.Weapons;
		for ( int i = 0; i < weapons.Count; i++ )
		{
			// Each weapon has two entries, and the slot's integer value selects one of them. For
			// example, with weapon 1 and a slot value of 1, entry 3 is read.
			uint level = mechContext.WeaponUpgrades[i * 2 + (int)slot];
			if ( level == 0 )
			{
				return true;
			}
		}
		return false;
	}
}
