/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationVideoInputRecording
{
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ContinuousRecording")]
    public CaldaRoConfigurationVideoInputRecordingContinuousRecording[] ContinuousRecording { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("EventRecording")]
    public CaldaRoConfigurationVideoInputRecordingEventRecording[] EventRecording { get; set; }
}
