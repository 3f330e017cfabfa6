/*
 * Loads four notification preferences into checkboxes each time the tab is enabled, and writes
 * each one back as 1 or 0 when it is toggled.
 */
using UnityEngine;

public class NotificationsTabOptions : MonoBehaviour 
{
    public UICheckbox EnergyCheckbox;
    public UICheckbox SalesCheckbox;
    public UICheckbox FriendRequestsCheckbox;
    public UICheckbox TournamentCheckbox;

    // Use this for initialization
    void OnEnable() 
    {
        // A missing key counts as enabled, so new installs show every box checked.
        EnergyCheckbox.isChecked = PlayerPrefs.GetInt("energyNotifications", 1) == 1;
        SalesCheckbox.isChecked = PlayerPrefs.GetInt("salesNotifications", 1) == 1;
        FriendRequestsCheckbox.isChecked = PlayerPrefs.GetInt("friendRequestNotifications", 1) == 1;
        // The key here must stay spelled exactly as in OnTournamentsCheckbox, or the saved value
        // would not be read back.
        TournamentCheckbox.isChecked = PlayerPrefs.GetInt("tournamentNorifications", 1) == 1;
    }
	
    public void OnEnergyCheckbox(bool value)
    {
        PlayerPrefs.SetInt("energyNotifications", value ? 1 : 0);
    }
	
    public void OnSalesCheckbox(bool value)
    {
        PlayerPrefs.SetInt("salesNotifications", value ? 1 : 0);
    }
	
    public void OnFriendRequestsCheckbox(bool value)
    {
        PlayerPrefs.SetInt("friendRequestNotifications", value ? 1 : 0);
    }
	
    public void OnTournamentsCheckbox(bool value)
    {
        PlayerPrefs.SetInt("tournamentNorifications", value ? 1 : 0);
    }
}
