/*
 * Static shortcut that returns LanguageParser's localized text for the given id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextMultiLanguageRepository
{
    public static string getLocalizeString(string id)
    {
        return LanguageParser.GetText(id);
    }
}
