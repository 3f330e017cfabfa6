using UnityEngine;

/// <summary>
/// Facebook login button: stores the Facebook-link authentication and restarts from the first
/// scene, which logs in with it.
/// </summary>
public class FacebookLoggingIn : MonoBehaviour
{
    public void OnLoginClicked()
    {
        PlayerIONetwork.Instance.Disconnect();
        PlayerPrefs.SetInt("authType", (int) TypeOfAuthentication.FacebookLink);
        AssetBundleManager.LoadScenes("FirstScene");
    }
}
