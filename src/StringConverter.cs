/*
 * Swaps "@" in an email for a fixed token, and swaps it back.
 */
using System;

public static class StringConverter
{
    private const string AtReplacement = "_.._"; 
    public static string EmailToWhiteSpaceCharactersEmail(string email)
    {
        // The round trip restores the address only if the original text did not already contain
        // the token.
        return email.Replace("@", AtReplacement);
    }
    public static string WhiteSpaceCharactersEmailToEmail(string whiteSpaceCharactersEmail)
    {
        return whiteSpaceCharactersEmail.Replace(AtReplacement, "@");
    }
}
