/*
 * Describes what one tile of a custom view shows: a camera with its stream choices, a map at a
 * location and zoom, or a website, plus any CameraOnMap markers. The kind of tile is worked out
 * from whichever ID is positive, checking camera first, then map, then website. Stream type and
 * quality are stored as the strings "Primary"/"Alternate" and "High"/"Low" and read back through
 * boolean properties. Items go to and from XML through XmlSerializer, and Type is left out of the
 * XML because it is derived.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// One camera marker on a map tile, holding its type, its centre point and its camera ID.
    /// </summary>
    [System.Serializable]
    public class CameraOnMap
    {
        public CameraType CameraType;
        public PointF Center;
        public int CameraId;
    }

    [System.Serializable]
    public class CustomViewItem
    {
        public CustomViewItem()
        {
        }

        /// <summary>
        /// The booleans become the stored strings, so isPrimaryStream false gives "Alternate" and
        /// isHighBandwidth false gives "Low". MapId and WebsiteId keep their -1 defaults, so Type
        /// resolves to Camera whenever cameraId is above 0.
        /// </summary>
        public CustomViewItem(int cameraId, bool isPrimaryStream, bool isHighBandwidth, bool isVcaEnable, bool isMotionEnable)
        {
            this.CameraId = cameraId;
            this.StreamType = isPrimaryStream ? "Primary" : "Alternate";
            this.StreamQuality = isHighBandwidth ? "High" : "Low";
            this.AnalyticsMotion = isMotionEnable;
            this.AnalyticsVca = isVcaEnable;
        }

        /// <summary>
        /// CameraId stays 0 and WebsiteId stays -1, so Type reports Map whenever mapId is above 0.
        /// </summary>
        public CustomViewItem(int mapId, Point location, float magnification)
        {
            this.MapId = mapId;
            this.Location = location;
            this.Magnification = magnification;
        }

        public CustomViewItem(int websiteId)
        {
            this.WebsiteId = websiteId;
        }

        [XmlIgnore]
        public TileContent Type
        {
            get
            {
                // Camera wins when several IDs are positive, so CameraId 4 with MapId 2 reports
                // Camera.
                if (this.CameraId > 0)
                {
                    return TileContent.Camera;
                }

                if (this.MapId > 0)
                {
                    return TileContent.Map;
                }

                if (this.WebsiteId > 0)
                {
                    return TileContent.Website;
                }

                // A default-constructed item reaches this line: CameraId 0, MapId -1 and WebsiteId
                // -1, and none of them is positive.
                throw new System.InvalidOperationException();
            }
        }

        public bool IsPrimaryStream
        {
            // Only the exact string "Primary" reads as true; "Alternate", or any other casing or
            // value, reads as false.
            get { return this.StreamType == "Primary"; }
        }

        public bool IsHighBandwidth
        {
            get { return this.StreamQuality == "High"; }
        }

        public int CameraId;
        public string StreamType = "Primary";
        public string StreamQuality = "High";
        public string DisplayType = string.Empty;
        public string MountType = string.Empty;

        public int DewrapParentTileIndex = -1;
        public PointF DewarpPosition;
        public Point Location;

        public int CameraCount;
        public int MapId = -1;
        public float Magnification = 1.0f;
        public int WebsiteId = -1;
        public bool AnalyticsMotion;
        public bool AnalyticsVca;

        /// <summary>
        /// Starts as an empty list, so markers can be added without a null check.
        /// </summary>
        public List<CameraOnMap> Cameras = new List<CameraOnMap>();

        public string SerializeToXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CustomViewItem));
            using (StringWriter sw = new StringWriter())
            {
                serializer.Serialize(sw, this);
                return sw.ToString();
            }
        }

        public static CustomViewItem DeserializeFromXml(string xml)
        {
            // Null or empty input gives a default item instead of throwing. That item's Type
            // getter throws, because it has no positive ID.
            if (string.IsNullOrEmpty(xml))
            {
                return new CustomViewItem();
            }
            XmlSerializer serializer = new XmlSerializer(typeof(CustomViewItem));
            using (StringReader sr = new StringReader(xml))
            {
                return (CustomViewItem)serializer.Deserialize(sr);
            }
        }
    }
}
