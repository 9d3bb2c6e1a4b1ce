using System.Collections.Generic;

/// <summary>
/// A language file as XmlSerializer reads and writes it.
/// </summary>
public class ItemSetSerialized
{
    public List<ItemSerialized> ItemSet = new List<ItemSerialized>();
}
