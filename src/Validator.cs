/*
 * Checks e-mail sign-in input: an address with no spaces, one @ and a dot after it, and a password
 * of at least six characters.
 */
using System.Text.RegularExpressions;

/// <summary>
/// Checks the e-mail sign-in fields before they are stored.
/// </summary>
public static class Validator
{
    private const int MinPasswordLength = 6;

    public static bool EmailIsValid(string email)
    {
        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public static bool PasswordIsValid(string password)
    {
        return password.Length >= MinPasswordLength;
    }

    public static string PasswordInvalidMessage(string password)
    {
        return "Password must be at least " + MinPasswordLength + " characters long";
    }
}
