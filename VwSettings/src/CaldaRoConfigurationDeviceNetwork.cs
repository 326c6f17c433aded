/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationDeviceNetwork
{
    /// <remarks/>
    public string Netmask { get; set; }

    /// <remarks/>
    public string Gateway { get; set; }
}
