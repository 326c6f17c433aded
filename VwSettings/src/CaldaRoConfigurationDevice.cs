/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationDevice
{
    /// <remarks/>
    public CaldaRoConfigurationDeviceGeneral General { get; set; }

    /// <remarks/>
    public CaldaRoConfigurationDeviceNetwork Network { get; set; }

    /// <remarks/>
    public CaldaRoConfigurationDeviceDigitalInput DigitalInput { get; set; }

    /// <remarks/>
    public CaldaRoConfigurationDeviceDigitalOutput DigitalOutput { get; set; }
}
