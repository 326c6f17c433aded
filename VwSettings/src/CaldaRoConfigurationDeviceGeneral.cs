/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationDeviceGeneral
{
    /// <remarks/>
    public CaldaRoConfigurationDeviceGeneralModel Model { get; set; }
}
