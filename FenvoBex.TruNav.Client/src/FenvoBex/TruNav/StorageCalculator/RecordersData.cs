/*
 * Defines the shape of an XML storage-calculator catalog used with XmlSerializer. The root holds
 * the recorders and the quality choices, and each recorder holds its models and encoding types.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.StorageCalculator
{
    public class RecordersData
    {
        /// <summary>
        /// XmlElement on a list writes each item as a repeated element directly under its parent,
        /// with no wrapper, so several Recorder elements sit side by side.
        /// </summary>
        [XmlElement("Recorder")]
        public List<Recorder> Recorders = new List<Recorder>();

        [XmlElement("Quality")]
        public Quality Quality = new Quality();
    }

    public class Recorder
    {

        public string Title { set; get; }

        public RecorderType Type;

        [XmlElement("Model")]
        public List<Model> Models = new List<Model>();

        [XmlElement("VideoEncodingType")]
        public List<string> VideoEncodingTypes = new List<string>();

        public bool SupportsSubStream;

        public int MaxMbpsPerChannel;

        public bool Raid;

    }

    public class Model
    {
        public int ChannelsCount;
        public int MaxMbpsSupported;
    }

    public class Quality
    {
        [XmlElement("QualityType")]
        public List<string> QualityTypes = new List<string>();
    }
}
