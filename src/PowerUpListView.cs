/*
 * Builds the scrollable power-up list and keeps its highlights and installed markers in step with
 * the player's two chosen slots. Awake registers event handlers, creates one item per known
 * power-up context and fills in their counts. Enabling resets the scroll position and clip and
 * turns dragging on; disabling turns dragging off. Events name an item by id, which is also its
 * GameObject name, so lookups by name find it. The shown slot, 0 or 1, is kept in _slot, and the
 * other slot is 1 minus it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PowerUpListView : MonoBehaviour, IEventListener
{
	/// <summary>
	/// Fixed vertical position and clip value restored on every enable, so the list reopens at the
	/// same scroll place.
	/// </summary>
	private const float SCROLL_POSITION_Y = -85f;
	private const float SCROLL_CLIPPING_Y = -220;

    #region Fields
    public UIGrid Grid;
    public GameObject Prefab;
	public GameObject ScaleObject;
	public UIPanelNG ScrollList;
	public ChangeRotationCamera RotationCamera;
	#endregion

	#region Properties
	/// <summary>
	/// Slot whose power-up is being shown, 0 or 1, set by the panel-info and select-other events.
	/// </summary>
	private int _slot = 0;
	/// <summary>
	/// Every item object created by AddItem; GetPowerUpItem searches it.
	/// </summary>
	private List<GameObject> _powerUpList = new List<GameObject>();
	#endregion

	#region Event listener methods
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("powerupCountChanged", OnCountChanged);
		EventDispatcher.Instance.AddEventHandler("powerupItemSelect", OnItemSelect);
		EventDispatcher.Instance.AddEventHandler("PowerUpUnEquip", OnItemUnEquip);
		EventDispatcher.Instance.AddEventHandler("powerupPanelPowerUpInfo", OnPanelInfoChanged);
		EventDispatcher.Instance.AddEventHandler("powerUpItemSelectOther", OnItemSelectOther);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("powerupCountChanged", OnCountChanged);
		EventDispatcher.Instance.RemoveEventHandler("powerupItemSelect", OnItemSelect);
		EventDispatcher.Instance.RemoveEventHandler("PowerUpUnEquip", OnItemUnEquip);
		EventDispatcher.Instance.RemoveEventHandler("powerupPanelPowerUpInfo", OnPanelInfoChanged);
		EventDispatcher.Instance.RemoveEventHandler("powerUpItemSelectOther", OnItemSelectOther);
	}
	#endregion

	void Awake ()
	{
		AddEventHandlers();
		LoadPowerUps();
		// Items already exist here because StartCoroutine runs each AddItem up to its first yield,
		// after the child is created and named.
		LoadNumbersForPowerUps();
    }

    void Start()
    {
    }

	void OnEnable() {
		((UIDraggablePanel) ScrollList.GetComponent<UIDraggablePanel>()).enabled = true;
		Vector3 position = ScrollList.transform.localPosition;
		ScrollList.transform.localPosition = new Vector3(position.x, SCROLL_POSITION_Y, position.z);
		Vector4 clip = ScrollList.clipRange;
		ScrollList.clipRange = new Vector4(clip.x, SCROLL_CLIPPING_Y, clip.z, clip.w);
	}

	void OnDisable() {
		((UIDraggablePanel) ScrollList.GetComponent<UIDraggablePanel>()).enabled = false;
	}

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

	#region List methods
	private void LoadPowerUps ()
	{
		PowerUpConstructor constructor = ItemsConstructor<PowerUpConstructor, PowerUpContext>.Instance;
		
		foreach (var context in constructor.GetContexts())
		{
			// One coroutine per context, each repositioning the grid once after the frame ends.
			StartCoroutine(AddItem(context.Value));
		}
	}

	private IEnumerator AddItem(PowerUpContext powerUpContext)
	{
		GameObject newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
		// The id becomes the object name, the key that GetItemById and GetPowerUpItem look up.
		newItem.name = powerUpContext.Id;
		_powerUpList.Add(newItem);

		PowerUpItem item = newItem.GetComponent <PowerUpItem>();
		if (item != null)
		{
			// The count starts at 0 until LoadNumbersForPowerUps sets the player's values.
			item.Init(powerUpContext.Name, powerUpContext.Description, 0, powerUpContext, powerUpContext.Type);
		}

		// All coroutines started in the same Awake resume after the frame, so Reposition sees
		// every item added that frame.
		yield return new WaitForEndOfFrame();

		Grid.Reposition();
	}

	private PowerUpItem GetItemById (string itemId)
	{
		Transform search = Grid.transform.Search(itemId);
		
		// Null when nothing is found or the found object has no PowerUpItem.
		if(search != null)
		{
			PowerUpItem item = search.GetComponent<PowerUpItem>();
			
			return item;
		}

		return null;
	}

	private List<PowerUpItem> GetItems ()
	{
		List<PowerUpItem> resultList = new List<PowerUpItem>();

		foreach (PowerUpItem item in Grid.GetComponentsInChildren<PowerUpItem>())
		{
			resultList.Add(item);
		}

		return resultList;
	}

	private void OnCountChanged (EventArgs args)
	{
		LoadNumbersForPowerUps();
	}

	/// <summary>
	/// Clears every item, then highlights and marks installed the item in powerupSlot, and only
	/// marks installed the item in the other slot.
	/// </summary>
	private void Init(int powerupSlot)
	{
		List<PowerUpItem> list = GetItems();
		
		foreach (PowerUpItem item in list)
		{
			item.Deselect();
			item.SetEquipped(false);
		}

		var p = PlayerIONetwork.Instance.Player.ChosenPowerUps[powerupSlot];
		if (p != null)
		{
			PowerUpItem item = GetItemById (p.Id);
			if (item != null)
			{
				item.Select();
				item.SetEquipped(true);
			}
		}

		// 1 - powerupSlot gives the other slot only for 0 or 1: slot 0 pairs with 1, and 1 with 0.
		var p1 = PlayerIONetwork.Instance.Player.ChosenPowerUps[1-powerupSlot];
		if (p1 != null)
		{
			PowerUpItem item = GetItemById (p1.Id);
			if (item != null)
			{
				item.SetEquipped(true);
			}
		}
	}

	private void LoadNumbersForPowerUps()
	{
		Dictionary<string, int> counts = PlayerIONetwork.Instance.Player.PowerUpsCounts;
		foreach (var key in counts.Keys)
		{
			int count = counts[key];
			// Each count key is expected to match an item id, since the lookup result is used
			// without a null check.
			PowerUpItem item = GetItemById(key);
			item.Count = count;
		}
	}

    #endregion

	#region Event handlers

	private void OnItemSelect (EventArgs args)
	{
		PowerUpItemSelectEventArgs eventArgs = args as PowerUpItemSelectEventArgs;
		PowerUpItem item = GetItemById(eventArgs.ItemId);
		if (item != null)
		{
			// Clears every item's highlight and installed marker first, so only this item stays
			// marked.
			EventDispatcher.Instance.Dispatch("powerupDeselectAll", new EventArgs());
			item.Select();
			item.SetEquipped(true);
		}
	}

	private void OnItemUnEquip (EventArgs args)
	{
		PowerUpItemSelectEventArgs eventArgs = args as PowerUpItemSelectEventArgs;
		PowerUpItem item = GetItemById(eventArgs.ItemId);
		if (item != null)
		{
			// Deselect removes both the highlight and the installed marker.
			item.Deselect();
		}
	}

	private void OnPanelInfoChanged (EventArgs args)
	{
		PowerUpPanelPowerUpInfo infoArgs = args as PowerUpPanelPowerUpInfo;
		// Only records the slot; the select-other event updates the display.
		_slot = infoArgs.Slot;
	}
	
	private void OnItemSelectOther(EventArgs args)
	{
		PowerUpPanelPowerUpInfo infoArgs = args as PowerUpPanelPowerUpInfo;
        _slot = infoArgs.Slot;

		// Slot 1 turns the camera to side -1, and slot 0 to side 1.
		RotationCamera.Slot = _slot == 1 ? -1 : 1;
		RotationCamera.ChangeSide();

		PowerUpContext currentSlot = PlayerIONetwork.Instance.Player.ChosenPowerUps[_slot];
		PowerUpContext otherSlot = PlayerIONetwork.Instance.Player.ChosenPowerUps[1-_slot];
		if (currentSlot != null)
		{
			PowerUpItem current = GetPowerUpItem(currentSlot.Id);
			if (current != null)
			{
				// OnClick clears the other items' highlights through powerupItemClicked and
				// highlights this one.
				current.OnClick();
				current.SetEquipped(true);
			}
		}

		if (otherSlot != null)
		{
			PowerUpItem other = GetPowerUpItem(otherSlot.Id);
			if (other != null)
			{
				PowerUpItem current = null;
				if (currentSlot != null)
				{
					current = GetPowerUpItem(currentSlot.Id);
				}
				// The other slot's item keeps its marker only when it is the same item as the
				// current slot's; a different power-up there loses its marker.
				other.SetEquipped(current == other);
			}
		}
	}

	/// <summary>
	/// Linear search of the created items by object name; null when none matches.
	/// </summary>
	private PowerUpItem GetPowerUpItem(string name)
	{
		foreach (var obj in _powerUpList)
		{
			if (obj.name == name)
			{
				return obj.GetComponent<PowerUpItem>();
			}
		}

		return null;
	}
	#endregion
}
