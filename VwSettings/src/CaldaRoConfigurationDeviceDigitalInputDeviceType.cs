using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public enum CaldaRoConfigurationDeviceDigitalInputDeviceType
{
  /// <remarks/>
    DIO_NOT_USB,

  /// <remarks/>
    DIO_USB,
}
