using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Persistent singleton with the strings of the current language, loaded from the language file
/// of that name in Resources.
/// </summary>
public class Languages : MonoBehaviour
{
    public static Languages instance;

    public string currentLanguage;

    private Dictionary<string, string> translations = new Dictionary<string, string>();

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs after ControlManager's Start has read Options.ini; "Default" means English.
    /// </summary>
    void Start()
    {
        if (instance != this)
        {
            return;
        }

        string language = ControlManager.controlManager.language;
        if (language == "Default" || !LoadXmlData(language))
        {
            LoadXmlData("English");
        }
    }

    public bool LoadXmlData(string language)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(language);
        if (textAsset == null)
        {
            return false;
        }

        ItemSetSerialized itemSet;
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ItemSetSerialized));
            itemSet = (ItemSetSerialized)serializer.Deserialize(new StringReader(textAsset.text));
        }
        catch (System.InvalidOperationException)
        {
            return false;
        }

        translations.Clear();
        foreach (ItemSerialized item in itemSet.ItemSet)
        {
            translations[item.key] = item.translate;
        }
        currentLanguage = language;
        return true;
    }

    /// <summary>
    /// A key the file lacks is shown as it is.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string value;
        return translations.TryGetValue(key, out value) ? value : key;
    }
}
