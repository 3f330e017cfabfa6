/*
 * Fills a grid with one SkinItem per skin of the current mech body and keeps the highlight on the
 * skin the mech wears. LoadSkins clears the grid and adds the items, naming each by its skin id so
 * GetItemById can find it. Init then picks the equipped skin, or the first skin if none is set,
 * and selects it through the "skinDeselectAll" and "skinItemSelect" events, which OnItemSelect
 * answers. The list is rebuilt on Start and on every OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:17:53
/// Description:     Carga la skin y la posiciona en el grid
/// </summary>
public class SkinListView : MonoBehaviour, IEventListener
{
	public UIGrid Grid;
	public GameObject Prefab;
	public GameObject ScaleObject;
	public UIPanelNG ScrollList;

    public void AddEventHandlers()
    {
	    EventDispatcher.Instance.AddEventHandler("skinItemSelect", OnItemSelect);
    }

	public void RemoveEventHandlers()
	{
	    EventDispatcher.Instance.RemoveEventHandler("skinItemSelect", OnItemSelect);
	}

	private void Start()
	{
		AddEventHandlers();
		LoadSkins();

		Init();
	}

	private void OnEnable()
	{
		LoadSkins();
		Init();
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	private void LoadSkins()
	{
		List<SkinContext> skins = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Skins;
		
		// Old entries are removed first, so repeated loads don't add a second set.
		RemoveItems();
		
		foreach (SkinContext item in skins)
		{
			StartCoroutine(AddItem(item));
		}
	}

	private IEnumerator AddItem(SkinContext context)
    {
        // Creating and initializing the child happen before the coroutine's first yield, so the
        // item exists as soon as StartCoroutine returns and Init can find it. Only the grid layout
        // waits for the end of the frame.
        GameObject newItem = NGUITools.AddChild(Grid.gameObject, Prefab);
        newItem.name = context.Id;

        SkinItem item = newItem.GetComponent<SkinItem>();
        if (item != null)
        {
            item.Init(
                context.Name,
                context.HardCurrency,
                context,
                PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId == context.Id ? true : false
                );

        }

        yield return new WaitForEndOfFrame();
        Grid.Reposition();
    }
	
	private SkinItem GetItemById(string itemId)
    {
        Transform t = Grid.transform.Search(itemId);
        if (t != null)
        {
            SkinItem item = t.GetComponent<SkinItem>();
            return item;
        }
        
		Debug.LogError("item not found");
        return null;
    }
	
	private List<SkinItem> GetItems()
	{
		List<SkinItem> list = new List<SkinItem>();
		
		SkinItem[] items = Grid.GetComponentsInChildren<SkinItem>();
		foreach (SkinItem item in items)
		{
		    list.Add(item);
		}
		return list;
	}

    private void Init()
    {
		string skinId = PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId;
        
		if (!skinId.Equals(string.Empty))
		{
		    SkinItem item = GetItemById( skinId );
		    if (item != null)
		    {
    			EventDispatcher.Instance.Dispatch("skinDeselectAll", new EventArgs());
				EventDispatcher.Instance.Dispatch("skinItemSelect", new SkinItemSelectEventArgs(item.Context.Id));
		    }
        }
		else
		{
			// With no skin id set, the first skin of the body is highlighted, so the body's skin
			// list must not be empty.
			skinId = PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Skins[0].Id;
            SkinItem item = GetItemById( skinId );
    		EventDispatcher.Instance.Dispatch("skinDeselectAll", new EventArgs());
			EventDispatcher.Instance.Dispatch("skinItemSelect", new SkinItemSelectEventArgs(item.Context.Id));
		}
    }

	private void OnItemSelect(EventArgs args)
	{
	    SkinItemSelectEventArgs skinItemSelectEventArgs = args as SkinItemSelectEventArgs;
	    SkinItem skinItem = GetItemById(skinItemSelectEventArgs.ItemId);

		if (skinItem != null)
		{
			// Clearing every highlight before selecting leaves only this entry highlighted.
			EventDispatcher.Instance.Dispatch("skinDeselectAll", new EventArgs ());
			skinItem.Select();
		}
	}
    
	private void RemoveItems()
	{
		// Children are copied to a list first, so destroying them doesn't change the transform
		// while it is being indexed.
		List<Transform> childList = new List<Transform>();
        
		for (int i = 0; i < Grid.transform.childCount; i++)
		{
		    childList.Add(Grid.transform.GetChild(i));
		}
		
		foreach (Transform child in childList)
		{
		    Destroy(child.gameObject);
		}
	}
}
