/*
 * Handles the email login button: the email is checked first, then the password, and the first
 * failure goes to ShowErrorMessage, which only writes to the log. On success the current
 * connection is dropped, the auth type, email and password are written to PlayerPrefs, and
 * "FirstScene" is loaded.
 */
using UnityEngine;

public class EmailLoginHangar : MonoBehaviour
{
    public UILabel EmailField;
    public UILabel PasswordField;

    public void OnLoginClicked()
    {
        if (Validator.EmailIsValid(EmailField.text))
        {
            if (Validator.PasswordIsValid(PasswordField.text))
            {
                LoginEmail(EmailField.text, PasswordField.text);
            }
            else
            {
                ShowErrorMessage(Validator.PasswordInvalidMessage(PasswordField.text));
            }
        }
        else
        {
            ShowErrorMessage("Email is invalid");
        }
    }

    public void ShowErrorMessage(string message)
    {
        Debug.Log("ShowErrorMessage: "+message);
    }

    private void LoginEmail(string email, string password)
    {
        PlayerIONetwork.Instance.Disconnect();
        PlayerPrefs.SetInt("authType", (int) TypeOfAuthentication.Email);
        PlayerPrefs.SetString("email", email);
        PlayerPrefs.SetString("email-password", password);
        AssetBundleManager.LoadScenes("FirstScene");
    }
}
