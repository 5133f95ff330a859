/*
 * Loads UI strings into a name-to-text dictionary from an XML text asset under
 * Resources/translations, using the device language or English when no resource exists for it. The
 * loader reads every entry of every section below the document's second top-level node, keyed by
 * the entry's name attribute. translate looks up keys and falls back to the key itself, so a
 * missing string shows its key.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public sealed class TranslationsManager : Singleton<TranslationsManager>
{
    #region private fields

    IDictionary<string, string> m_Translations = new Dictionary<string, string>();

    #endregion

    #region constructors

    public TranslationsManager() { }

    #endregion

    #region unity functions

    private void Awake()
    {
        if (hasTranslations(Application.systemLanguage))
        {
            loadTranslations(Application.systemLanguage);
        }
        else
        {
            // If the English resource is missing too, loadTranslations only logs a warning and the
            // dictionary stays empty, so translate returns every key unchanged.
            loadTranslations(SystemLanguage.English);
        }
    }

    #endregion

    #region private functions

    private bool hasTranslations(SystemLanguage language)
    {
        // This only checks that the resource exists; its content is not parsed here.
        return Resources.Load("translations/" + language.ToString()) == null ? false : true;
    }

    private void loadTranslations(SystemLanguage language) 
    {
        TextAsset document = (TextAsset)Resources.Load("translations/" + language.ToString());
        if (document == null)
        {
            Console.warning(language.ToString() + " language is not supported. Using English.");
            return;
        }
            
        XmlDocument xDoc = new XmlDocument();
        // With no resolver set, external references such as a DTD are not fetched while parsing.
        xDoc.XmlResolver = null;
        xDoc.LoadXml(document.text);
        if (xDoc == null)
        {
            Console.warning("Couldn't Load translations XML file for " + language.ToString() + " language");
            return;
        }

        // deletes all loaded translations
        if (m_Translations != null)
        {
            // Clearing first makes a second load replace the entries instead of throwing on names
            // that are already present.
            m_Translations.Clear();
        }

        // translations section
        for (int i = 0; i < xDoc.ChildNodes.Item(1).ChildNodes.Count; i++)
        {
            // The second top-level node is read as the root, so the file needs a node such as the
            // XML declaration ahead of the root element.
            this.loadSection(xDoc.ChildNodes.Item(1).ChildNodes.Item(i));
        }

        Console.info("Translations loaded for " + language.ToString() + " language");
    }

    private void loadSection(XmlNode section)
    {
        foreach (XmlNode node in section.ChildNodes)
        {
            this.loadTranslations(node);
        }
    }

    private void loadTranslations(XmlNode node)
    {
        // Each entry needs a name attribute; Add throws on a repeated name within one file.
        // A comment has no attributes, and an entry may lack the name; either is skipped.
        XmlNode nameAttribute = node.Attributes == null ? null : node.Attributes.GetNamedItem("name");
        string name = nameAttribute == null ? null : nameAttribute.Value;
        string value = node.InnerText;

        if (name != null)
        {
            m_Translations.Add(name, value);
        }
    }

    #endregion

    #region public functions

    public bool hasTranslation(string key)
    {
        if (key == null) return false;

        return m_Translations.ContainsKey(key);
    }

    public string translate(string key)
    {
        // A null key yields the fixed text Message instead of a lookup.
        if (key == null) return "Message";

        // translate the key
        string translation = string.Empty;
        m_Translations.TryGetValue(key, out translation);

        // return the key if there's not a match
        if (string.IsNullOrEmpty(translation))
        {
            return key;
        }

        return translation;
    }

    #endregion
}
