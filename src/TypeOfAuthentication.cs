/// <summary>
/// Sign-in kind stored as an int under PlayerPrefs "authType"; DeviceId (0) is the default.
/// </summary>
public enum TypeOfAuthentication
{
    DeviceId = 0,
    Facebook,
    FacebookLink,
    Email
}
