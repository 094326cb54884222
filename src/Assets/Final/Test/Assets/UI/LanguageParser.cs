/*
 * Supplies localized strings and fonts from per-language XML files loaded through ResourceManager.
 * SwitchLanguage rebuilds the shared system dictionary for UIManager's current language and then
 * raises OnLanguageChanged, so handlers calling the static GetText already see the new texts. The
 * other static loaders read one file per call under LanguageData/<language>/<folder>/, turn each
 * child element of the root into a name-to-text pair, and return the fields their callers need,
 * with no caching. Keys missing from the shared dictionary come back wrapped in #, which keeps
 * untranslated labels visible.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageParser
{
    /// <summary>
    /// Read only by LoadAssets to pick the language folder, so it must be set before
    /// SwitchLanguage; the static methods use the UIManager singleton instead.
    /// </summary>
    public UIManager m_UImanager;

    /// <summary>
    /// Shared by every caller of GetText; it stays null until the first SwitchLanguage.
    /// </summary>
    public static Dictionary<string, string> m_TextDictionary;
    public static event EventHandler OnLanguageChanged;

    /// <summary>
    /// Builds the path from the language enum name; for example, Japanese gives
    /// LanguageData/Japanese/System/Japanese.xml.
    /// </summary>
    void LoadAssets()
    {
        TextAsset _TextAsset = (TextAsset)MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            m_UImanager.m_CurrentLanguage.ToString() + "/System/" +
            m_UImanager.m_CurrentLanguage.ToString() + ".xml");

        XmlDocument _XML = new XmlDocument();
        // With no resolver set, XmlDocument fetches no external DTDs or entities referenced by the
        // file.
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        // A fresh dictionary replaces the old one, so keys from the previous language do not
        // linger.
        m_TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            //2017_03_20 避免語系檔內key值重複問題，目前這是個暫時解法
            if (m_TextDictionary.ContainsKey(_NodeName.Name))
            {
                // Repeats are appended in parentheses: values A then B under one element name give
                // A(B).
                m_TextDictionary[_NodeName.Name] = m_TextDictionary[_NodeName.Name] + "(" + _NodeName.InnerText + ")";
            }
            else
            {
                m_TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
            }
        }
    }

    public void SwitchLanguage()
    {
        LoadAssets();

        // Raised only after the reload, so handlers read the new language through GetText.
        if (OnLanguageChanged != null)
        {
            OnLanguageChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Assigns UIManager's current font only when the component uses a different one; callers run
    /// it before setting text so the label renders in the current language's font.
    /// </summary>
    public static void GetCurrentFont(Text _refTextComponent)
    {
        if (_refTextComponent.font != MonoSingleton<UIManager>.Instance.m_CurrentLangFont)
        {
            _refTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        }
    }

    /// <summary>
    /// Returns the loaded text, or the key wrapped in #; for example, GetText("Gold") before any
    /// load yields #Gold#.
    /// </summary>
    public static string GetText(string _TextKey)
    {
        if (m_TextDictionary != null)
        {
            if (m_TextDictionary.ContainsKey(_TextKey))
            {
                return m_TextDictionary[_TextKey].ToString();
            }
            else
            {
                return "#" + _TextKey + "#";
            }
        }
        else
        {
            return "#" + _TextKey + "#";
        }
    }

    /// <summary>
    /// Unlike the shared table, this uses Add, so a repeated element name throws, and a missing one
    /// of the six fields throws on lookup.
    /// </summary>
    public static string[] GetCharacterData(string _CharacterID)
    {
        TextAsset _TextAsset = (TextAsset)MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Character/" + _CharacterID + ".xml");

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }

        // Result order: name, description, active skill name and description, then passive skill
        // name and description.
        return new[]
        {
            _TextDictionary["CharacterName"].ToString(),
            _TextDictionary["CharacterDescription"].ToString(),
            _TextDictionary["ActiveSkillName"].ToString(),
            _TextDictionary["ActiveSkillDescription"].ToString(),
            _TextDictionary["PassiveSkillName"].ToString(),
            _TextDictionary["PassiveSkillDescription"].ToString()
        };
    }

    /// <summary>
    /// The language name is joined to _path with no separator, so _path needs a leading slash; for
    /// example, /UI/Shop.xml becomes LanguageData/Japanese/UI/Shop.xml for Japanese.
    /// </summary>
    public static Dictionary<string, string> LoadLangXML(string _path)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + _path) as TextAsset;
        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }
        return _TextDictionary;
    }

    /// <summary>
    /// The item id is used as the file name with no .xml added, unlike GetCharacterData; the result
    /// is the name, then the description.
    /// </summary>
    public static string[] GetItemInfo(string _ItemID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Item/" + _ItemID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }

        return new[]
        {
            _TextDictionary["ItemName"].ToString(),
            _TextDictionary["ItemDescription"].ToString()
        };
    }

    public static string[] GetPropData(string _ItemID)
    {
        return null;
    }

    /// <summary>
    /// The only loader that checks for a null asset: a missing file returns the looked-up path
    /// between # signs with spaces, and a file without ProductName returns #id#.
    /// </summary>
    public static string GetProductName(string _ProductID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Product/" + _ProductID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;

        if (_TextAsset != null)
        {
            _XML.LoadXml(_TextAsset.text);

            Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

            foreach (XmlElement _NodeName in _XML.DocumentElement)
            {
                _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
            }

            if (_TextDictionary.ContainsKey("ProductName"))
            {
                return _TextDictionary["ProductName"];
            }
            else
            {
                return "#" + _ProductID + "#";
            }
        }
        else
        {
            return "# LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage +
                "/Product/" + _ProductID + " #";
        }
    }

    /// <summary>
    /// Returns the dice name, then its description; a null asset or a missing field throws rather
    /// than falling back.
    /// </summary>
    public static string[] GetDiceData(string _DiceID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Dice/" + _DiceID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }

        return new[]
        {
            _TextDictionary["DiceName"].ToString(),
            _TextDictionary["DiceDescription"].ToString()
        };
    }

    /// <summary>
    /// Reads the same file as GetOrbName but returns both the name and the description.
    /// </summary>
    public static string[] GetOrbData(string _OrbID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Orb/" + _OrbID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }

        return new[]
        {
            _TextDictionary["OrbName"].ToString(),
            _TextDictionary["OrbDescription"].ToString()
        };
    }

    /// <summary>
    /// Loads and parses the whole orb file only to return its OrbName element.
    /// </summary>
    public static string GetOrbName(string _OrbID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Orb/" + _OrbID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }
        return _TextDictionary["OrbName"];
    }

    /// <summary>
    /// Reads LanguageData/&lt;language&gt;/Other/&lt;id&gt; and returns its Name element, throwing
    /// like the other uncached loaders when the file or the field is missing.
    /// </summary>
    public static string GetOtherName(string _OtherID)
    {
        TextAsset _TextAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" +
            MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Other/" + _OtherID) as TextAsset;

        XmlDocument _XML = new XmlDocument();
        _XML.XmlResolver = null;
        _XML.LoadXml(_TextAsset.text);

        Dictionary<string, string> _TextDictionary = new Dictionary<string, string>();

        foreach (XmlElement _NodeName in _XML.DocumentElement)
        {
            _TextDictionary.Add(_NodeName.Name, _NodeName.InnerText);
        }
        return _TextDictionary["Name"];
    }
}
