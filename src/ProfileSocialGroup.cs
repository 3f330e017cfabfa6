/*
 * Shows either the Facebook-logged-in button group or the logged-out group, depending on whether a
 * Facebook access token is stored in PlayerPrefs. Facebook login clicks go to a FacebookLoggingIn
 * component on the same object. Logging out clears the stored credentials, ends any Facebook SDK
 * session and reloads the Hangar scene.
 */
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 11:06:10
/// Description:     Link de Facebook, Inicio de session con Facebook y Logout de las sesiones
/// </summary>
enum HowLogged
{
	LoggedOut,
	Email,
	Facebook
};

public class ProfileSocialGroup : MonoBehaviour
{
	public GameObject LoggedWithFacebookGroup;
	public GameObject LoggedOutGroup;
	private FacebookLoggingIn _facebookLoggingIn;
	private FacebookLinking _facebookLinking;
	
	public void Start ()
	{
	    ShowAppropriateButtons();

		_facebookLinking = GetComponent<FacebookLinking> ();
		_facebookLoggingIn = GetComponent<FacebookLoggingIn> ();
	}
	
	public void LogOut()
	{
	    // Auth type and credentials are cleared before the scene reload, so the next scene starts
	    // with nothing saved to log back in with.
	    PlayerPrefs.SetInt("authType", 0);
	    PlayerPrefs.DeleteKey("email");
	    PlayerPrefs.DeleteKey("email-password");
	    PlayerPrefs.DeleteKey("fb-accesstoken");
	    
	    if (FB.IsLoggedIn)
	    {
	        FB.Logout();
	    }
	    
	    AssetBundleManager.LoadScenes("Hangar");
	}

	public void FacebookLogin ()
	{
		_facebookLoggingIn.OnLoginClicked ();
	}
	
	//Retorna como fue la sesion del usuario
	private HowLogged GetLoggedType()
	{
		string fbToken = PlayerPrefs.GetString ("fb-accesstoken", string.Empty);
	    // Only the Facebook token is checked, so this method never returns Email.
	    if (fbToken != string.Empty)
		{
		    return HowLogged.Facebook;
		}
		
		return HowLogged.LoggedOut;
	}
	
	//Visualizar los botones de inicio de sesion
	private void ShowAppropriateButtons()
	{
	    HowLogged logged = GetLoggedType();
		
		switch (logged)
		{
			case HowLogged.LoggedOut:
                LoggedOutGroup.SetActive(true);
	            LoggedWithFacebookGroup.SetActive(false);
				
				break;
			 
			// Email leaves both groups in whatever state the scene gave them.
			case HowLogged.Email:
				break;
				
			case HowLogged.Facebook:
				LoggedWithFacebookGroup.SetActive(true);
	            LoggedOutGroup.SetActive(false);
				
				break;

		}
	}
}
