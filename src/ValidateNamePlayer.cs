using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:18:16
/// Description:     Validar los caracteres de los mesajes de los usuarios
/// </summary>
public class ValidateNamePlayer : MonoBehaviour
{
	private void Start ()
	{
        // The validator runs for each typed character.
        GetComponent<UIInput>().validator = Validate;
	}
    
    /// <summary>
    /// Returning '\0' rejects the character. Tabs, double quotes and line or page control
    /// characters are blocked, and everything else passes.
    /// </summary>
    private char Validate(string text, char ch)
    {
        if (ch == '\t' ||
            ch == '\"' ||
            ch == '\a' ||
            ch == '\b' ||
            ch == '\f' ||
            ch == '\n' ||
            ch == '\r' ||
            ch == '\v')
        {
            return '\0';
        }
        
        return ch;
    }
}
