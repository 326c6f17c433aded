/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class CaldaRoConfiguration
{
    /// <remarks/>
    public CaldaRoConfigurationDevice Device { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("VideoInput", IsNullable = false)]
    public CaldaRoConfigurationVideoInput[] VideoInputList { get; set; }
}
