/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationVideoInput
{
    /// <remarks/>
    public CaldaRoConfigurationVideoInputRecording Recording { get; set; }
}
