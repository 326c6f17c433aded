/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationVideoInputRecordingEventRecording
{
    /// <remarks/>
    public double Percentage { get; set; }
}
