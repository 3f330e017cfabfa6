using UnityEngine;

public class DeclineBattlePopup : MonoBehaviour {
    public UILabel Name;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Shows the popup and fills in the name of the friend who declined.
    /// </summary>
    public void Init(DeclineButtonPopupEventArgs eventArgs)
    {
        gameObject.SetActive(true); 
        Name.text = eventArgs.FriendUsetName;
    }

    /// <summary>
    /// Hides itself, then asks the panel system to return to the previous panel.
    /// </summary>
    public void OnOkClicked()
    {
        gameObject.SetActive(false);
        
        EventDispatcher.Instance.Dispatch("switchPanelToPreviousPanel", System.EventArgs.Empty);
    }
}
