/*
 * Builds a two-entry ItemSetSerialized of key and translate strings on Start. It also provides one
 * method that writes such a set with XmlSerializer to ItemData.xml under
 * Application.dataPath/Resources, and another that reads it back from the ItemData resource.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{

    private string _fileName = "ItemData";
    XmlDocument _doc;
    private ItemSetSerialized _itemSet;


    void Start()
    {
        _itemSet = new ItemSetSerialized();
        ItemSerialized item1 = new ItemSerialized();
        item1.key = "Dick";
        item1.translate = "Хуй";
        ItemSerialized item2 = new ItemSerialized();
        item2.key = "Pussy";
        item2.translate = "Дырень";

        _itemSet.ItemSet.Add(item1);
        _itemSet.ItemSet.Add(item2);
    }

    void SaveFile()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ItemSetSerialized));
        // FileMode.Create overwrites any existing file at this path.
        FileStream stream = new FileStream(Application.dataPath + "/Resources/ItemData.xml", FileMode.Create);
        serializer.Serialize(stream, _itemSet);
        stream.Close();
    }

    void LoadXmlData()
    {
        _doc = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched.
        _doc.XmlResolver = null;

        TextAsset textAsset = new TextAsset();
        textAsset = (TextAsset)Resources.Load(_fileName, typeof(TextAsset));

        _doc.LoadXml(textAsset.text);

        XmlSerializer serializer = new XmlSerializer(typeof(ItemSetSerialized));
        // In a file written by SaveFile, node 0 is the XML declaration, so node 1 is the
        // serialized root element.
        XmlReader reader = new XmlNodeReader(_doc.ChildNodes[1]);
        _itemSet = (ItemSetSerialized)serializer.Deserialize(reader);
    }
}
