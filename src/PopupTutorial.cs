/*
 * Shows a popup until it is dismissed, and remembers the dismissal as 1 in the PlayerPrefs key
 * named by NamePopup.
 */
using UnityEngine;

public class PopupTutorial : MonoBehaviour
{
    public string NamePopup;

    public GameObject Popup;

    bool _state;

    void Start ()
    {
        _state = GetTutorialState();
        Popup.SetActive(!_state);
    }

    public bool GetTutorialState()
    {
        int playerStep = PlayerPrefs.GetInt(NamePopup, 0);
        // Any stored value other than 1, including the default 0, counts as not yet seen.
        return playerStep == 1 ? true : false;
    }

    public void SetTutorialState(bool state)
    {
        PlayerPrefs.SetInt(NamePopup, state ? 1 : 0);
        _state = state;
    }

    public void OnClickPopup()
    {
        Popup.SetActive(false);
        
        // Persisting the flag keeps the popup hidden in later Start calls.
        SetTutorialState(true);
    }   

    
}
