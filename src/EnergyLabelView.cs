/*
 * Shows the player's energy in this object's UILabel: Start caches the label and subscribes to
 * topBarSetEnergyValue, each event writes its Value as the label text, and OnDestroy unsubscribes
 * so no handler outlives the object.
 */
using UnityEngine;

public class EnergyLabelView : MonoBehaviour, IEventListener
{
	private UILabel _label;

	// Use this for initialization
	void Start () 
	{
        _label = GetComponent<UILabel>();
        AddEventHandlers();
	}

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarSetEnergyValue", SetEnergy);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarSetEnergyValue", SetEnergy);
    }

    void SetEnergy(System.EventArgs args)
    {
        SetEnergyValueEventArgs setCreditsArgs = args as SetEnergyValueEventArgs;
        _label.text = setCreditsArgs.Value.ToString();
        return;
    }

    void OnDestroy()
    {
        RemoveEventHandlers();
    }
}
