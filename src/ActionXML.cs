/// <summary>
/// An entry of an ActionCollection file; XmlSerializer picks the subclass by its element type.
/// </summary>
public class ActionXML
{
}
