/*
 * Holds a custom view's layout mode, camera-sequence flag, dwell time and an int-keyed map of
 * CustomViewItem assignments. It converts the whole object to and from XML with XmlSerializer, and
 * the nested items are serialized with it.
 */
using System.IO;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Common
{
    [System.Serializable]
    public class CustomViewSettings
    {
        public LayoutMode LayoutMode;
        public bool IsCameraSquence;
        public int CameraSqeuenceDwellTime = 5000;

        public SerializableDictionary<int, CustomViewItem> TileCameraAssignments = new SerializableDictionary<int, CustomViewItem>();

        public CustomViewSettings()
        {
        }

        public string SerializeToXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CustomViewSettings));
            using (StringWriter sw = new StringWriter())
            {
                serializer.Serialize(sw, this);
                return sw.ToString();
            }
        }

        public static CustomViewSettings DeserializeFromXml(string viewXml)
        {
            // Null or empty XML returns the defaults: sequence off, dwell 5000 and no assignments.
            // A view with no saved settings therefore still loads.
            if (string.IsNullOrEmpty(viewXml))
            {
                return new CustomViewSettings();
            }
            XmlSerializer serializer = new XmlSerializer(typeof(CustomViewSettings));
            using (StringReader sr = new StringReader(viewXml))
            {
                return (CustomViewSettings)serializer.Deserialize(sr);
            }
        }
    }
}
