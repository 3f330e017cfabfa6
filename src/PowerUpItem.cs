/*
 * One entry in the power-up list, with labels, icon, count, a selection highlight and an installed
 * marker. Init fills it from a context and starts it uninstalled. OnClick broadcasts
 * powerupItemClicked, which every item answers by hiding its own highlight, and then lights its
 * own highlight again. A powerupDeselectAll event clears both the highlight and the installed
 * marker. Handlers are registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System;

public class PowerUpItem : MonoBehaviour, IEventListener {
	#region Fields
	public UILabel Name;
	public UILabel Description;
	public UILabel CountLabel;
    public PowerUpContext Context;
    public GameObject Selection;
    public UISprite Preview;
	public GameObject Equipped;
	#endregion

	#region Properties

	private int _count;
	private bool _equipped;

	public int Count {
		get {
			return _count;
		}
		set {
			_count = value;
			// Shown with at least two digits: 3 shows as 03, 120 as 120 and -3 as -03.
			CountLabel.text = string.Format("{0:D2}", _count);
		}
	}
	#endregion

	#region Public methods

	public void Init (string name, string description, int count, PowerUpContext context, string type) {
		// name and description are keys looked up in the localization table, not display text.
		Name.text = StringLocalization.Instance.Get (name);
		Description.text = StringLocalization.Instance.Get (description);
		Count = count;
		Context = context;
		Preview.spriteName = context.Icon;
		Preview.MakePixelPerfect();
        SetEquipped(false);
	}

    public void OnClick()
    {
        EventDispatcher.Instance.Dispatch("powerupItemClicked", new ItemClickedEventArgs<PowerUpItem>(this));
        SetActiveSelection(true);
    }

    public void Select()
    {
        SetActiveSelection(true);
		Debug.Log("Selected: " + Context.Id);
    }

	public void UnEquip()
	{
		SetEquipped(false);
	}

	public void Deselect()
	{
		SetEquipped(false);
		SetActiveSelection(false);
	}

	public void SetEquipped(bool active)
	{
		_equipped = active;
		Equipped.SetActive(active);
		// The marker's label is optional; without a UILabel only its visibility changes.
		UILabel label = Equipped.GetComponent<UILabel>();
		if (active)
		{
			if (label != null)
				label.text = "INSTALLED";
		}
		else
		{
			if (label != null)
				label.text = string.Empty;
		}
	}
	#endregion

	void Awake()
	{
		AddEventHandlers();
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }

    #region EventListener Members

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("powerupDeselectAll", OnDeselect);
        EventDispatcher.Instance.AddEventHandler("powerupItemClicked", DeselectAll);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("powerupDeselectAll", OnDeselect);
        EventDispatcher.Instance.RemoveEventHandler("powerupItemClicked", DeselectAll);
    }

    #endregion

    private void OnDeselect(EventArgs args)
    {
        Deselect();
    }

    /// <summary>
    /// Unlike Deselect, this leaves the installed marker as it is.
    /// </summary>
    private void DeselectAll(EventArgs args)
    {
        SetActiveSelection(false);
    }

    #region Helper methods

    public void SetActiveSelection(bool active)
    {
        // Selection may be unassigned; then selection calls do nothing.
        if (Selection == null)
        {
            return;
        }
        Selection.SetActive(active);
    }
    #endregion
}
