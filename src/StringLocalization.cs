/*
 * Keeps one language's key-to-text table in a lazily made singleton. The table is filled only
 * through the currentLanguage setter, which stores the name and calls Load; Load clears and
 * refills the dictionary, and Get reads from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown text by key, read from Resources/Localization/&lt;language&gt;.txt, one "key=value" a line.
/// A language without a file falls back to English; an unknown key is returned as it is.
/// </summary>
public class StringLocalization
{
    private const string DefaultLanguage = "English";

    private static StringLocalization _instance;

    private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
    private string _currentLanguage;

    public static StringLocalization Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StringLocalization();
                // This goes through the property setter rather than the field, so the English
                // table is already loaded when the instance is first returned.
                _instance.currentLanguage = DefaultLanguage;
            }
            return _instance;
        }
    }

    public string currentLanguage
    {
        get { return _currentLanguage; }
        set
        {
            _currentLanguage = value;
            Load();
        }
    }

    public string Get(string key)
    {
        string value;
        // The null check comes first because a Dictionary lookup throws on a null key; a null key
        // is returned as null.
        if (key != null && _strings.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    private void Load()
    {
        var data = Resources.Load("Localization/" + _currentLanguage, typeof(TextAsset)) as TextAsset;
        if (data == null)
        {
            data = Resources.Load("Localization/" + DefaultLanguage, typeof(TextAsset)) as TextAsset;
        }

        _strings.Clear();
        // Splitting on '\n' and trimming '\r' from each value reads files with either line ending,
        // so "title=Hangar\r" gives key "title" and value "Hangar".
        foreach (string line in data.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            // Lines without '=' or starting with it are skipped. Only the first '=' splits, so
            // "a=b=c" stores "b=c" under "a", and a later duplicate key overwrites the earlier
            // one.
            if (separator > 0)
            {
                _strings[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }
    }
}
