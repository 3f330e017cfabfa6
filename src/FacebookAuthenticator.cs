using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Signs in through Facebook, keeps the token under PlayerPrefs "fb-accesstoken" and connects to
/// Player.IO with it. A refused login is raised through ErrorOccured as InvalidAuth.
/// </summary>
public class FacebookAuthenticator
{
    public event Callback<PlayerIOError> ErrorOccured;

    private bool _development;

    public void FacebookLogin(bool development)
    {
        _development = development;
        FB.Login("email", OnLogin);
    }

    public void Deinitialize()
    {
        ErrorOccured = null;
    }

    private void OnLogin(FBResult result)
    {
        if (result.Error != null || !FB.IsLoggedIn)
        {
            OnError(new PlayerIOError(ErrorCode.InvalidAuth, "Facebook login failed: " + result.Error));
            return;
        }

        PlayerPrefs.SetString("fb-accesstoken", FB.AccessToken);
        PlayerIONetwork.Instance.ConnectViaFacebook(_development, FB.AccessToken, OnError);
    }

    private void OnError(PlayerIOError error)
    {
        if (ErrorOccured != null)
        {
            ErrorOccured(error);
        }
    }
}
