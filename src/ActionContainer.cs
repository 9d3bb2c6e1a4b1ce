/*
 * Holds ActionXML entries serialized as an ActionCollection root whose Actions element wraps one
 * Action element per entry.
 */
using System.Collections.Generic; 
[System.Xml.Serialization.XmlRoot("ActionCollection")]
public class ActionContainer
{
	
	[System.Xml.Serialization.XmlArray("Actions"), System.Xml.Serialization.XmlArrayItem("Action")]
	public List<ActionXML> Actions = new List<ActionXML>();

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to deserialize.
    /// </summary>
    public ActionContainer() { }

    public void AddAction(ActionXML _action)
    {
        Actions.Add(_action);
    }
}
