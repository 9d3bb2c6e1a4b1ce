/// <summary>
/// One entry of a language file: the key the code asks for and its translation.
/// </summary>
public class ItemSerialized
{
    public string key;
    public string translate;
}
