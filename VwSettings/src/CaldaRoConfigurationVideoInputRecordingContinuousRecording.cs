/// <remarks/>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "")]
public class CaldaRoConfigurationVideoInputRecordingContinuousRecording
{
    /// <remarks/>
    public double Percentage { get; set; }
}
