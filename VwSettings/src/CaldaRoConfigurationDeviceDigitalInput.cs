/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationDeviceDigitalInput
{
    /// <remarks/>
    public CaldaRoConfigurationDeviceDigitalInputDeviceType DeviceType { get; set; }
}
