/*
 * One entry of the skin list: it shows a skin's name, marks the skin as premium when it costs hard
 * currency, and keeps a selection highlight that reacts to list-wide events. Clicking an entry
 * dispatches "skinItemClicked", which every entry answers by turning off its highlight, and the
 * clicked entry then turns its own back on. "skinDeselectAll" also clears the highlight.
 */
using System;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:56:41
/// Description:     detener los procesos de la skin cuando este no presente algun cambio
/// </summary>
public class SkinItem : MonoBehaviour, IEventListener
{
	public UILabel Name;
	public SkinContext Context;
	public GameObject Selection;
	public GameObject Background;
	public GameObject BackgroundDefault;
	public UISprite Preview;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("skinDeselectAll", OnDeselectAll);
        EventDispatcher.Instance.AddEventHandler("skinItemClicked", OnDeselectItem);
    }

	public void RemoveEventHandlers()
	{
        EventDispatcher.Instance.RemoveEventHandler("skinDeselectAll", OnDeselectAll);
        EventDispatcher.Instance.RemoveEventHandler("skinItemClicked", OnDeselectItem);
	}

	private void Start()
	{
		AddEventHandlers();
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	public void OnClick()
	{
        EventDispatcher.Instance.Dispatch("skinItemClicked", new SkinClickedEventArgs(this));
		// This entry's own OnDeselectItem also answers "skinItemClicked", so the highlight is set
		// after the dispatch.
		Selection.SetActive(true);
	}

    public void Init(string name, int hardCurrency, SkinContext context, bool selected)
    {
        Name.text = name;
        Context = context;
        Selection.SetActive(selected);

        // Any hard-currency price selects the premium background and tints the preview; all other
        // skins get the default background.
        if (hardCurrency > 0)
        {
            Background.SetActive(true);
            BackgroundDefault.SetActive(false);

            Preview.color = new Color(255f, 225f, 0f);
        }
        else
        {
            Background.SetActive(false);
            BackgroundDefault.SetActive(true);
        }
    }
    
	public void Select()
	{
		Selection.SetActive(true);
	}
	
	public void Deselect()
	{
		// A destroyed Selection compares equal to null in Unity, so list-wide events reaching a
		// torn-down entry are skipped.
		if (Selection == null)
		{
			return;
		}
		
		Selection.SetActive(false);
	}
	
	private void OnDeselectAll(EventArgs args)
	{
        Deselect();
	}
	
	private void OnDeselectItem(EventArgs args)
	{
        if (Selection == null)
		{
			return;
		}
		
		Selection.SetActive(false);
	}
}
