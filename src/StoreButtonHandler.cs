using UnityEngine;

/// <summary>
/// The former mech store handler
/// </summary>
public class StoreButtonHandler : MonoBehaviour
{
    public UIGrid Grid;
    public UILabel Label;

    public GameObject BuyButton;

    private UICenterOnChild _centerOnChildComponent;
    private GameObject _selectedObject;

    void Start()
    {
        //initialize centerOnChildComponent
        _centerOnChildComponent = Grid.GetComponent<UICenterOnChild>();

        //add method to call when finished children movement
        if (_centerOnChildComponent != null)
        {
            // Selection follows whichever child the grid snaps to the centre, as well as clicks.
            _centerOnChildComponent.onFinished += OnCenterOnChildFinished;
        }
    }

    void OnCenterOnChildFinished()
    {
        Debug.Log("store finished");

        //reference to child which is located in the center of grid
        var newObject = _centerOnChildComponent.centeredObject;

        if (newObject != null)
        {
            ObjectSelected(newObject);
        }
    }

    /// <summary>
    /// This is called by name through UIButtonMessage, which StoreAddObjectToGrid targets at this
    /// handler.
    /// </summary>
    void ItemClicked(GameObject selected)
    {
        ObjectSelected(selected);

        Debug.Log("clicked");
    }

    void ObjectSelected(GameObject selectedObject)
    {
        _selectedObject = selectedObject;
        var store = _selectedObject.GetComponent<StoreItem>();

        if (store == null)
        {
            return;
        }

        Label.text = store.Context.Body.Name;

        var player = PlayerIONetwork.Instance.Player;
        var mechs = player.Mechs;

        // The Buy button is shown by default and hidden only when the player already owns this
        // mech.
        BuyButton.SetActive(true);

        for (int index = 0; index < mechs.Count; index++)
        {
            if (mechs[index].Body.Id.Equals(store.Context.Body.Id))
            {
                // Centring on an owned mech makes it the current mech straight away, without a
                // separate select step.
                player.CurrentMechIndex = index;
                BuyButton.SetActive(false);
                break;
            }
        }

        ShowSelectedRobot(store.Context);
    }

    /// <summary>
    /// Called when the buy button is clicked. Buy or go to store event is dispatched and mech is added to the list of users mechs.
    /// </summary>
    public void BuyButtonClicked()
    {
        if (_selectedObject == null)
        {
            return;
        }
        var store = _selectedObject.GetComponent<StoreItem>();

        if (store == null)
        {
            return;
        }

        var context = store.Context;
        var player = PlayerIONetwork.Instance.Player;

        // The soft price is tried first, and 0 means it is not for sale in that currency; unlike
        // MechStorePanelView, nothing is sent when the player cannot afford it.
        if (context.Body.SoftCurrency <= player.SoftCurrency && context.Body.SoftCurrency != 0)
        {
            player.SoftCurrency -= context.Body.SoftCurrency;
            Buy(context);
            return;
        }

        if (context.Body.HardCurrency <= player.HardCurrency && context.Body.HardCurrency != 0)
        {
            player.HardCurrency -= context.Body.HardCurrency;
            Buy(context);
            return;
        }
    }

    /// <summary>
    /// Buys the specified context. Decreases player's hard/soft currency and adds mech to the list of player's mechs.
    /// </summary>
    /// <param name="context">The context.</param>
    private void Buy(MechContext context)
    {
        var player = PlayerIONetwork.Instance.Player;
        player.Mechs.Add(context);
        // The mech just appended becomes the current one.
        player.CurrentMechIndex = player.Mechs.Count - 1;
        player.SaveToDb();
        BuyButton.SetActive(false);

        EventDispatcher.Instance.Dispatch("buyRobot", new BuyRobotEventArgs(context));
    }

    /// <summary>
    /// Shows the selected robot in the front.
    /// </summary>
    /// <param name="context">The context.</param>
    private void ShowSelectedRobot(MechContext context)
    {
        var constructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
        EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(context));
    }

    /// <summary>
    /// Called when the window is closed. Shows the current mech in the parking lot.
    /// </summary>
    public void OnClose()
    {
        _selectedObject = null;

        var player = PlayerIONetwork.Instance.Player;
        EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(player.CurrentMechContext));
    }
}
