/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationDeviceDigitalOutput
{
    /// <remarks/>
    public CaldaRoConfigurationDeviceDigitalOutputDeviceType DeviceType { get; set; }
}
