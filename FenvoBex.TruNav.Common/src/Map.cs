/*
 * Map with an image, a parent folder and its markers kept as an XML string. Camera, device and
 * panel membership is tested by searching MarkersXml for an exact element text such as
 * <CameraId>5</CameraId>, without parsing. Door checks and door-linked cameras parse the markers
 * with XmlDocument and walk the MarkerDoor nodes, matching ParrentId to the panel and DoorId to
 * the door. An empty markers string makes each check false and the camera lookup empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace FenvoBex.TruNav.Common
{ 
    public class Map
    {
        bool _hasPermissions;
        public int Id = -1;
        public MapFolder Parent;
        public string Title;
        public Image Image;
        public bool IsOpen;

        /// <summary>
        /// string containing xml data of map markers
        /// </summary>
        public string MarkersXml = string.Empty;

        public Map()
        {

        }

        /// <summary>
        /// Constructor to only copy fields needed for a reference
        /// </summary>
        public Map(MapFolder mapFolder)
        {
            // Only the folder id is copied into a new MapFolder; that folder's Title and Parent
            // stay unset, and the map's own Id stays -1.
            Parent = new MapFolder();
            Parent.Id = mapFolder.Id;
        }

        /// <summary>
        /// Indicates if the username used to connect to Coordinator has permissions to connect and view this specific MapFolder
        /// </summary>
        public bool HasPermissions { get { return _hasPermissions; } set { _hasPermissions = value; } }

        /// <summary>
        /// Checks if map contains camera
        /// </summary>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        public bool ContainsCamera(int cameraId)
        {
            if (string.IsNullOrEmpty(MarkersXml))
            {
                return false;
            }
            // Exact text match: id 5 matches <CameraId>5</CameraId> but not
            // <CameraId>15</CameraId>, since the search string carries both tags, while the same
            // element written with spaces or attributes would not match.
            string cameraText = string.Format("<CameraId>{0}</CameraId>", cameraId);
            return (MarkersXml.Contains(cameraText));
        }


        /// <summary>
        /// Checks if map contains device
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool ContainsDevice(int deviceId)
        {
            if (string.IsNullOrEmpty(MarkersXml))
            {
                return false;
            }
            // Same exact-text search over DeviceId elements, so such an element anywhere in the
            // markers counts, whatever marker contains it.
            string cameraText = string.Format("<DeviceId>{0}</DeviceId>", deviceId);
            return (MarkersXml.Contains(cameraText));
        }

        /// <summary>
        /// Checks if map contains access control panel
        /// </summary>
        /// <returns></returns>
        public bool ContainsAccessPanel(int panelId)
        {
            if (string.IsNullOrEmpty(MarkersXml))
            {
                return false;
            }
            // Same exact-text search over PanelId elements.
            string cameraText = string.Format("<PanelId>{0}</PanelId>", panelId);
            return (MarkersXml.Contains(cameraText));
        }

        /// <summary>
        /// Checks if map contains door
        /// </summary>
        /// <returns></returns>
        public bool ContainsDoor(int panelId, int doorId)
        {
            if (string.IsNullOrEmpty(MarkersXml))
            {
                return false;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops loading from fetching external entities or DTDs.
            xmlDoc.XmlResolver = null;
            // Malformed markers XML makes LoadXml throw XmlException, which is not caught here.
            xmlDoc.LoadXml(MarkersXml);
            var markerDoorNodes = xmlDoc.SelectNodes("Map/Markers/MarkerDoor");
            foreach (XmlNode markerDoorNode in markerDoorNodes)
            {
                var parentpanelIdNode = markerDoorNode.SelectSingleNode("ParrentId");
                int parentPanelId = -1;
                var doorIdNode = markerDoorNode.SelectSingleNode("DoorId");
                int mDoorId = -1;
                // Both ids must parse as integers, otherwise the marker is skipped; for example
                // ParrentId 2 and DoorId 4 match only ContainsDoor(2, 4).
                if (int.TryParse(parentpanelIdNode.InnerText, out parentPanelId) && int.TryParse(doorIdNode.InnerText, out mDoorId))
                {
                    if (parentPanelId == panelId && mDoorId == doorId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public List<int> GetAccesPanelLinkedCameras(int panelId, int doorId)
        { 
            // The returned list is never null; it is empty when the markers are empty or no door
            // matches.
            var linkedCameraIds = new List<int>();

            if (string.IsNullOrEmpty(MarkersXml))
            {
                return linkedCameraIds;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(MarkersXml);
            var markerDoorNodes = xmlDoc.SelectNodes("Map/Markers/MarkerDoor");
            foreach (XmlNode markerDoorNode in markerDoorNodes)
            {
                var parentpanelIdNode = markerDoorNode.SelectSingleNode("ParrentId");
                int parentPanelId = -1;
                var doorIdNode = markerDoorNode.SelectSingleNode("DoorId");
                int mDoorId = -1;
                // Same marker matching as ContainsDoor, but every matching door marker is visited,
                // not just the first.
                if (int.TryParse(parentpanelIdNode.InnerText, out parentPanelId) && int.TryParse(doorIdNode.InnerText, out mDoorId))
                {
                    if (parentPanelId == panelId && mDoorId == doorId)
                    {
                        var cameraNodes = markerDoorNode.SelectNodes("Cameras/Camera");
                        // Camera ids under Cameras/Camera are added in document order; non-numeric
                        // entries are skipped and duplicates are kept, so a camera listed on two
                        // matching markers appears twice.
                        foreach (XmlNode cameraNode in cameraNodes)
                        {
                            int camId = -1;
                            if (int.TryParse(cameraNode.InnerText, out camId))
                            {
                                linkedCameraIds.Add(camId);
                            }
                        }
                    }
                }
            }
            return linkedCameraIds;
        }
    }
}
