/*
 * Opens the quick energy hangar popup when this object is clicked.
 */
using UnityEngine;

public class EnergyClick : MonoBehaviour 
{
    private void OnClick()
    {
        EventDispatcher.Instance.Dispatch("showHangarPopup", new PopupEventArgs(HangarPopups.QuickEnergyPopup));
    }
}
