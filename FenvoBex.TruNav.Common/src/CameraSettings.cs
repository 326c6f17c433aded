/*
 * Dewarp, mount type and position-mode camera settings that round-trip through an XML string with
 * XmlSerializer.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    [Serializable]
    public class CameraSettings
    {
        public bool IsDewarp { get; set; }
        public DewarpMountType MountType { get; set; }
        public PosMode PosMode { get; set; }

        public string SerializeToXml()
        {
            var ns = new XmlSerializerNamespaces();
            // Registering an empty prefix and namespace makes the serializer write the root
            // element without the default xsi and xsd namespace declarations.
            ns.Add("", "");
            var xmlSerializer = new XmlSerializer(typeof(CameraSettings));
            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, this, ns);
                return stringWriter.ToString();
            }
        }

        public static CameraSettings DeserializeFromXml(string viewXml)
        {
            // Null or empty XML gives a CameraSettings with default values instead of a
            // deserializer error, so a missing stored value still yields usable settings.
            if (string.IsNullOrEmpty(viewXml))
            {
                return new CameraSettings();
            }
            var xmlSerializer = new XmlSerializer(typeof(CameraSettings));
            using (TextReader tr = new StringReader(viewXml))
            {
                return (CameraSettings)xmlSerializer.Deserialize(tr);
            }
        }
    }
}
