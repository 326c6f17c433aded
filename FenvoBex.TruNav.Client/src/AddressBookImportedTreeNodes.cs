/*
 * Reads an address-book tree from an XML file and turns each element under the root into an import
 * record: a device, map, website, access control panel or logical view, or a folder of one of
 * those kinds. Each record carries the error text gathered for that entry. ImportFromFile loads
 * the document and hands each child of the root to LoadNavigatorNodes, which picks a per-kind
 * Import method by the element name. That method parses the attributes, turns file folder ids into
 * negative ids with 0 - id - 1, checks the data store for clashes where it does so, and appends a
 * record to the matching list. Afterwards callers can remap folder ids with the Adjust methods and
 * read counts that split each list by whether its error text is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Holds the results of import passes. The lists declared here are only appended to, so calling
    /// ImportFromFile twice on one instance adds every entry from this class's lists a second time.
    /// Devices and device folders go to DevicesImported and FoldersImported, which this class uses
    /// but does not declare; they come from AddressBookImport.
    /// </summary>
    public class AddressBookImportedTreeNodes : AddressBookImport
    {
        /// <summary>
        /// List of nodes that has been imported, items and folders
        /// </summary>
        private List<AddressBookMapInfo> _mapsImported = new List<AddressBookMapInfo>();
        /// <summary>
        /// The lists come in pairs, items and folders of one kind. The public properties return
        /// these same list objects, so any entry a caller adds or removes changes what the counts
        /// and the Adjust methods see.
        /// </summary>
        private List<AddressBookMapFolderInfo> _mapFoldersImported = new List<AddressBookMapFolderInfo>();
        private List<AddressBookWebsiteInfo> _websitesImported = new List<AddressBookWebsiteInfo>();
        private List<AddressBookWebsiteFolderInfo> _websiteFoldersImported = new List<AddressBookWebsiteFolderInfo>();
        private List<AddressBookAccessControlPanelInfo> _panelsImported = new List<AddressBookAccessControlPanelInfo>();
        private List<AddressBookAccessControlPanelFolderInfo> _panelFoldersImported = new List<AddressBookAccessControlPanelFolderInfo>();
        private List<AddressBookLogicalViewInfo> _lviewsImported = new List<AddressBookLogicalViewInfo>();
        private List<AddressBookLogicalViewFolderInfo> _lviewFoldersImported = new List<AddressBookLogicalViewFolderInfo>();

        /// <summary>
        /// The constructor which specifies the file path
        /// </summary>
        /// <param name="filePath"></param>
        public AddressBookImportedTreeNodes(string filePath)
            : base(filePath)
        {
        }

        /// <summary>
        /// list of tree folders imported
        /// </summary>
        public List<AddressBookMapFolderInfo> MapFoldersImported
        {
            get { return _mapFoldersImported; }
        }
        /// <summary>
        /// The remaining properties return the live lists, not copies.
        /// </summary>
        public List<AddressBookMapInfo> MapsImported
        {
            get { return _mapsImported; }
        }
        public List<AddressBookWebsiteFolderInfo> WebsiteFoldersImported
        {
            get { return _websiteFoldersImported; }
        }
        public List<AddressBookWebsiteInfo> WebsitesImported
        {
            get { return _websitesImported; }
        }
        public List<AddressBookAccessControlPanelFolderInfo> AccessControlPanelFoldersImported
        {
            get { return _panelFoldersImported; }
        }
        /// <summary>
        /// ImportAccessControlPanelNode appends through this property, so it and _panelsImported
        /// are the same list.
        /// </summary>
        public List<AddressBookAccessControlPanelInfo> AccessControlPanelsImported
        {
            get { return _panelsImported; }
        }
        public List<AddressBookLogicalViewFolderInfo> LogicalViewFoldersImported
        {
            get { return _lviewFoldersImported; }
        }
        public List<AddressBookLogicalViewInfo> LogicalViewsImported
        {
            get { return _lviewsImported; }
        }
        /// <summary>
        /// importing and converting the data from the XML file
        /// </summary>
        public override void ImportFromFile()
        {
            // An exception while loading, or in any node's import, lands in the catch below, which
            // logs it and ends the loop. Nodes handled before the failure stay in the lists, and
            // later nodes are never read.
            try
            {
                // import the file
                XmlDocument xmlImportedAddressBookTreeNodes = new XmlDocument();
                // With no resolver, DTDs or external entities named in the file are not fetched
                // while the document loads.
                xmlImportedAddressBookTreeNodes.XmlResolver = null;
                // A missing file or malformed XML throws here, so nothing is added to any list.
                xmlImportedAddressBookTreeNodes.Load(FilePath);

                // The foreach casts each child of the root to XmlElement. A comment or processing
                // instruction at that level therefore throws InvalidCastException and ends the
                // import at that point.
                foreach (XmlElement itemNode in xmlImportedAddressBookTreeNodes.DocumentElement.ChildNodes)
                {
                    LoadNavigatorNodes(itemNode);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets the partial lists and their counts but
                // no exception.
                CoordinatorLogging.LogError("Couldn't load collector items", ex);
            }
        }

        /// <summary>
        /// check if this node is a folder or address book item
        /// </summary>
        /// <param name="itemNode">the node to check</param>
        private void LoadNavigatorNodes(XmlElement itemNode)
        {
            // Enum.TryParse matches the element name against the DirectoryNodeType member names,
            // and the match is case-sensitive.
            DirectoryNodeType nodeType = 0;
            if (!Enum.TryParse(itemNode.Name, out nodeType))
            {
                // An unknown element name is skipped with a warning rather than stopping the
                // import, so the remaining elements still load.
                CoordinatorLogging.LogWarning(String.Format("Unrecognized type [{0}] found while loading import xml file", itemNode.Name));
                return;
            }

            // All five folder kinds go to ImportFolderNode, which switches on nodeType again. A
            // name that parses to a DirectoryNodeType member not listed here is dropped with no
            // warning.
            switch (nodeType)
            {
                case DirectoryNodeType.Folder:
                case DirectoryNodeType.MapFolder:
                case DirectoryNodeType.WebsiteFolder:
                case DirectoryNodeType.AccessControlPanelFolder:
                case DirectoryNodeType.LogicalViewFolder:
                    // parse it as a folder
                    ImportFolderNode(itemNode, nodeType);
                    break;
                case DirectoryNodeType.Device:
                    ImportDeviceNode(itemNode);
                    break;
                case DirectoryNodeType.Map:
                    ImportMapNode(itemNode);
                    break;
                case DirectoryNodeType.Website:
                    ImportWebsiteNode(itemNode);
                    break;
                case DirectoryNodeType.AccessControlPanel:
                    ImportAccessControlPanelNode(itemNode);
                    break;
                case DirectoryNodeType.LogicalView:
                    ImportLogicalViewNode(itemNode);
                    break;
            }
        }

        /// <summary>
        /// The import error count
        /// </summary>
        public override int ImportErrors
        {
            get
            {
                // The device and device-folder counts come from AddressBookImport; the rest are
                // the counters in this class. Each counter counts entries whose error text is not
                // empty. An entry with three problems therefore adds one, not three.
                return DevicesImportedWithErrors + FoldersImportedWithErrors + 
                    (MapsImportedError + MapFoldersImportedError) +
                    (WebsitesImportedError + WebsiteFoldersImportedError) +
                    (AccessControlPanelsImportedError + AccessControlPanelFoldersImportedError) +
                    (LogicalViewsImportedError + LogicalViewFoldersImportedError);
            }
        }

        /// <summary>
        /// import a device from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        private void ImportDeviceNode(XmlElement itemNode)
        {
            // Each check below appends a message to errors rather than stopping, so one device can
            // collect several messages and is still added to DevicesImported. Some failures do
            // throw straight out to ImportFromFile with no record added: a missing attribute (its
            // Value is read directly) or a password that is not Base64.
            string errors = string.Empty;
            Int32 iParentId = -1;
            if (!Int32.TryParse(itemNode.Attributes["ParentId"].Value, out iParentId))
            {
                // If the parse fails, the parent falls back to 1, so ParentFolderId below becomes
                // 0 - 1 - 1 = -2.
                iParentId = 1;
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                    itemNode.Attributes["ParentId"].Value);
            }

            DeviceType iModel = 0;
            // A failed parse leaves iModel at 0 and records a message; the device is still built
            // with that type value.
            if (!Enum.TryParse(itemNode.Attributes["Model"].Value, out iModel))
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorDeviceModelInvalid),
                            itemNode.Attributes["Model"].Value);
            }

            IPAddress deviceIP = null;
            string address = string.Empty;
            int iPort = 0;
            // Text that does not parse as an IP address is treated as a host name with an optional
            // ":port" suffix. It is kept unchanged in address, suffix included.
            if (!IPAddress.TryParse(itemNode.Attributes["Address"].Value, out deviceIP))
            {
                address = itemNode.Attributes["Address"].Value;
                string hostname = address;
                if (address.Contains(":"))
                {
                    // Everything from the last colon on is cut off for the check only. For
                    // example, "cam.example:8080" is checked as "cam.example".
                    hostname = address.Substring(0, address.LastIndexOf(":"));
                }
                // Uri.CheckHostName returns Unknown for empty text, or text that is neither a
                // valid DNS name nor an IP address. Only that result flags the address.
                UriHostNameType uriType = Uri.CheckHostName(hostname);
                if (uriType == UriHostNameType.Unknown)
                {
                    errors += CoordinatorText.GetText(TextId.ImportCollectorCouldNotConvertAddress);
                }
            }
            // A failed parse leaves iPort at 0, and that 0 is stored on the device.
            if (!Int32.TryParse(itemNode.Attributes["Port"].Value, out iPort))
            {
                errors += CoordinatorText.GetText(TextId.ImportCollectorCouldNotConvertPort);
            }

            VideoStreamingProtocol iStreamingProtocol = VideoStreamingProtocol.None;
            // The converter's result replaces the None default. None after the call is treated as
            // an unreadable protocol value.
            iStreamingProtocol = VideoStreamingProtocolConverter.GetVideoStreamingProtocol(itemNode.Attributes["StreamProtocol"].Value);
            if (iStreamingProtocol == VideoStreamingProtocol.None)
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertStreamingProtocol),
                            itemNode.Attributes["StreamProtocol"].Value);
            }

            string cameraIdList = itemNode.Attributes["CameraIdList"].Value;
            // An empty CameraIdList adds a message, but the empty text is still stored on the
            // record below.
            if (string.IsNullOrEmpty(cameraIdList))
            {
                errors += CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertCameraList);
            }

            Device device = new Device();
            device.Tag = new DeviceInfo();
            device.Type = iModel;
            device.Title = itemNode.Attributes["Title"].Value;
            // A parsed IP is stored in its IPAddress.ToString form; otherwise the raw Address text
            // is stored as read.
            device.Address = deviceIP != null ? deviceIP.ToString() : address;
            device.Port = iPort;
            device.StreamingProtocol = iStreamingProtocol;
            device.UserName = itemNode.Attributes["UserName"].Value;
            // The attribute holds Base64 of UTF-16LE bytes, matching Encoding.Unicode. Text that
            // is not valid Base64 throws FormatException out of this method.
            byte[] b = Convert.FromBase64String(itemNode.Attributes["Password"].Value);
            device.Password = System.Text.Encoding.Unicode.GetString(b);
            // File folder ids map to negative ids by 0 - id - 1: ParentId 0 gives -1, ParentId 4
            // gives -5, and ParentId -1 gives 0. ImportFolderNode gives the folder with file Id 4
            // the Id -5, so the device points at that folder.
            device.ParentFolderId = 0 - iParentId - 1;
            // The device is checked against the data store by title, then by address and port.
            // Each match adds its own message, so both can apply to one device.
            if (Builder.CoordinatorDataStore.DeviceTitleExists(device))
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorDeviceTitleAlreadyExists), device.Title);
            }
            if (Builder.CoordinatorDataStore.DeviceAddressExists(device, device.Address, device.Port))
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorDeviceAddressAlreadyExists), device.Address);
            }

            // The record keeps the device, the element's InnerText and every collected message;
            // any errors only mark it, they don't drop it.
            AddressBookDeviceInfo addressBookDeviceInfo = new AddressBookDeviceInfo(device, 0, itemNode.InnerText, errors);            
            addressBookDeviceInfo.CameraIdList = cameraIdList;
            DevicesImported.Add(addressBookDeviceInfo);
        }

        /// <summary>
        /// Reads a Cameras root whose Camera children carry id and slot attributes, and maps each
        /// id to its slot: &lt;Cameras&gt;&lt;Camera id="7" slot="2"/&gt;&lt;/Cameras&gt; gives {7:
        /// 2}. Several inputs throw: malformed XML (from LoadXml), non-numeric values (int.Parse),
        /// a missing attribute, or a repeated id (Dictionary.Add).
        /// </summary>
        public Dictionary<int, int> CameraIdsFromXml(string xmlCameraIds)
        {
            Dictionary<int, int> cameraIds = new Dictionary<int, int>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlCameraIds);
            // The path is relative to the document node, so only a root element named Cameras
            // matches; any other root yields an empty dictionary.
            XmlNodeList nodeList = doc.SelectNodes("Cameras/Camera");
            foreach (XmlNode cameraNode in nodeList)
            {
                if (cameraNode != null)
                {
                    int cameraId = int.Parse(cameraNode.Attributes["id"].Value);
                    int cameraSlot = int.Parse(cameraNode.Attributes["slot"].Value);
                    cameraIds.Add(cameraId, cameraSlot);
                }
            }
            return cameraIds;
        }

        public Image Base64StringToImage(string imageAsBase64String)
        {
            Image image = null;
            // FromBase64String throws FormatException on bad text, and the Bitmap constructor
            // throws ArgumentException when the bytes are not an image it can read. ImportMapNode
            // catches both and turns them into the map's error text.
            byte[] bytes = Convert.FromBase64String(imageAsBase64String);

            // Bitmap normally needs its stream to stay open for the image's life, so the stream
            // is left open here; a MemoryStream holds no unmanaged resources.
            MemoryStream ms = new MemoryStream(bytes);
            image = new Bitmap(ms);

            return image;
        }

        /// <summary>
        /// import a map from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        private void ImportMapNode(XmlElement itemNode)
        {
            string errors = string.Empty;
            Map newMap = new Map();
            // The try covers every attribute read and the image decode. Any exception replaces
            // errors with its message, dropping a parent-id message gathered earlier, and the map
            // is still recorded below.
            try
            {
                // Set all maps to have Id = -1 for insertion
                newMap.Id = -1;
                string sFolderID = itemNode.Attributes["ParentId"].Value;
                Int32 iFolderID = -1;
                // On failure TryParse sets iFolderID to 0, so the map still gets a parent, with Id
                // -1, next to the error message.
                if (!Int32.TryParse(sFolderID, out iFolderID))
                {
                    errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                        sFolderID);
                }
                // ParentId -1 means the map sits at the top level and Parent stays null. Any other
                // id maps by 0 - id - 1, so file folder 2 becomes -3, the same Id ImportFolderNode
                // gives that map folder.
                if (iFolderID > -1)
                {
                    newMap.Parent = new MapFolder();
                    newMap.Parent.Id = 0 - iFolderID - 1;
                }
                newMap.Title = itemNode.Attributes["Title"].Value;
                // The image is decoded to a Bitmap now, so bad image data fails here. MarkersXml
                // is kept as raw text and not parsed.
                newMap.Image = Base64StringToImage(itemNode.Attributes["Image"].Value);
                newMap.MarkersXml = itemNode.Attributes["MarkerXml"].Value;
            }
            catch (Exception ex)
            {
                errors = ex.Message;
            }

            //Check if this map has the same Name (Title) - ignore duplicate Id because they are not possible
            if (Builder.CoordinatorDataStore.MapTitleExists(newMap))
                errors += CoordinatorText.GetText(TextId.ImportDuplicateError);

            // The title check above runs even after an exception, so one entry can carry both the
            // exception text and the duplicate message.
            AddressBookMapInfo addressBookMapInfo = new AddressBookMapInfo(newMap, errors);
            _mapsImported.Add(addressBookMapInfo);
        }

        /// <summary>
        /// Adjust the folder Ids after a folder has been renamed
        /// </summary>
        public void AdjustMapFolderIds(int oldFolderId, int newFolderId)
        {
            // Rewrites every use of oldFolderId in the map lists: a folder's own Id, a folder's
            // parent Id and a map's parent Id. For example, calling it with (-3, 42) turns folder
            // -3 into 42 and points its child folders and maps at 42.
            foreach (AddressBookMapFolderInfo mapFolderInfo in _mapFoldersImported)
            {
                if (mapFolderInfo.MapFolder.Id == oldFolderId)
                {
                    mapFolderInfo.MapFolder.Id = newFolderId;
                }
                // A missing Parent is given a new empty MapFolder so the Id comparison can run.
                // That object stays after the call, so top-level folders no longer have a null
                // Parent.
                if (mapFolderInfo.MapFolder.Parent == null)
                    mapFolderInfo.MapFolder.Parent = new MapFolder();
                if (mapFolderInfo.MapFolder.Parent.Id == oldFolderId)
                {
                    mapFolderInfo.MapFolder.Parent.Id = newFolderId;
                }
            }
            foreach (AddressBookMapInfo mapInfo in _mapsImported)
            {
                // Maps without a parent get the same new empty MapFolder, which also remains on
                // them.
                if (mapInfo.MapImport.Parent == null)
                    mapInfo.MapImport.Parent = new MapFolder();
                if (mapInfo.MapImport.Parent.Id == oldFolderId)
                {
                    mapInfo.MapImport.Parent.Id = newFolderId;
                }
            }
        }

        /// <summary>
        /// The number of maps that was imported without error is the total number minus any errors
        /// </summary>
        public int MapsImportedSuccessfully
        {
            get
            {
                // Counts entries whose ErrorMessage is null or empty. With MapsImportedError, the
                // two always add up to MapsImported.Count.
                int i = 0;
                foreach (AddressBookMapInfo mapInfo in _mapsImported)
                {
                    if (string.IsNullOrEmpty(mapInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The number of maps with errors
        /// </summary>
        public int MapsImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookMapInfo mapInfo in _mapsImported)
                {
                    if (!string.IsNullOrEmpty(mapInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The folders imported with an error
        /// </summary>
        private int MapFoldersImportedError
        {
            get
            {
                // This map-folder error count is private and is read only by ImportErrors.
                int i = 0;
                foreach (AddressBookMapFolderInfo mapFolderInfo in _mapFoldersImported)
                {
                    if (!string.IsNullOrEmpty(mapFolderInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }


        /// <summary>
        /// import a website from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        private void ImportWebsiteNode(XmlElement itemNode)
        {
            // Follows ImportMapNode: the try wraps the attribute reads and an exception replaces
            // the collected messages. Unlike maps, no data-store check is made, and the Url is
            // stored as read.
            string errors = string.Empty;
            Website newWebsite = new Website();
            try
            {
                // Set all websites to have Id = -1 for insertion
                newWebsite.Id = -1;
                string sFolderID = itemNode.Attributes["ParentId"].Value;
                Int32 iFolderID = -1;
                // A failed parse leaves 0, so the website still gets a parent with Id -1 next to
                // the error message.
                if (!Int32.TryParse(sFolderID, out iFolderID))
                {
                    errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                        sFolderID);
                }
                // ParentId -1 leaves Parent null; file folder 0 becomes -1, 5 becomes -6.
                if (iFolderID > -1)
                {
                    newWebsite.Parent = new WebsiteFolder();
                    newWebsite.Parent.Id = 0 - iFolderID - 1;
                }
                newWebsite.Title = itemNode.Attributes["Title"].Value;
                newWebsite.Url = itemNode.Attributes["Url"].Value;
            }
            catch (Exception ex)
            {
                errors = ex.Message;
            }

            AddressBookWebsiteInfo addressBookWebsiteInfo = new AddressBookWebsiteInfo(newWebsite, errors);
            _websitesImported.Add(addressBookWebsiteInfo);
        }

        /// <summary>
        /// Adjust the folder Ids after a folder has been renamed
        /// </summary>
        public void AdjustWebsiteFolderIds(int oldFolderId, int newFolderId)
        {
            foreach (AddressBookWebsiteFolderInfo websiteFolderInfo in _websiteFoldersImported)
            {
                // Does the same rewrite as AdjustMapFolderIds for website folders and websites,
                // and also leaves a new empty WebsiteFolder on any entry that had no parent.
                if (websiteFolderInfo.websiteFolder.Id == oldFolderId)
                {
                    websiteFolderInfo.websiteFolder.Id = newFolderId;
                }
                if (websiteFolderInfo.websiteFolder.Parent == null)
                    websiteFolderInfo.websiteFolder.Parent = new WebsiteFolder();
                if (websiteFolderInfo.websiteFolder.Parent.Id == oldFolderId)
                {
                    websiteFolderInfo.websiteFolder.Parent.Id = newFolderId;
                }
            }
            foreach (AddressBookWebsiteInfo websiteInfo in _websitesImported)
            {
                if (websiteInfo.website.Parent == null)
                    websiteInfo.website.Parent = new WebsiteFolder();
                if (websiteInfo.website.Parent.Id == oldFolderId)
                {
                    websiteInfo.website.Parent.Id = newFolderId;
                }
            }
        }

        /// <summary>
        /// The number of websites that was imported without error is the total number minus any errors
        /// </summary>
        public int WebsitesImportedSuccessfully
        {
            get
            {
                int i = 0;
                foreach (AddressBookWebsiteInfo websiteInfo in _websitesImported)
                {
                    // Success and error counts split the list on empty versus non-empty
                    // ErrorMessage, so together they cover every website entry.
                    if (string.IsNullOrEmpty(websiteInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The number of websites with errors
        /// </summary>
        public int WebsitesImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookWebsiteInfo websiteInfo in _websitesImported)
                {
                    if (!string.IsNullOrEmpty(websiteInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The folders imported with an error
        /// </summary>
        private int WebsiteFoldersImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookWebsiteFolderInfo websiteFolderInfo in _websiteFoldersImported)
                {
                    if (!string.IsNullOrEmpty(websiteFolderInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// import an access control panel from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        private void ImportAccessControlPanelNode(XmlElement itemNode)
        {
            // Follows ImportDeviceNode's checks but has no try. A missing attribute, a password
            // that is not Base64, or a MAC that PhysicalAddress.Parse rejects throws to
            // ImportFromFile, and no record is added.
            string errors = string.Empty;
            Int32 iParentId = -1;
            if (!Int32.TryParse(itemNode.Attributes["ParentId"].Value, out iParentId))
            {
                // The fallback 1 is greater than -1, so Folder is still created below, with Id 0 -
                // 1 - 1 = -2.
                iParentId = 1;
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                    itemNode.Attributes["ParentId"].Value);
            }

            IPAddress panelIP = null;
            string address = string.Empty;
            int iPort = 0;
            if (!IPAddress.TryParse(itemNode.Attributes["Address"].Value, out panelIP))
            {
                address = itemNode.Attributes["Address"].Value;
                string hostname = address;
                if (address.Contains(":"))
                {
                    hostname = address.Substring(0, address.LastIndexOf(":"));
                }
                UriHostNameType uriType = Uri.CheckHostName(hostname);
                if (uriType == UriHostNameType.Unknown)
                {
                    errors += CoordinatorText.GetText(TextId.ImportCollectorCouldNotConvertAddress);
                }
            }
            // A failed parse leaves iPort at 0, which also keeps UseSSL false below.
            if (!Int32.TryParse(itemNode.Attributes["Port"].Value, out iPort))
            {
                errors += CoordinatorText.GetText(TextId.ImportCollectorCouldNotConvertPort);
            }

            string mac = itemNode.Attributes["MacAddress"].Value;
            AccessControlPanel panel = new AccessControlPanel();
            panel.Id = -1;  // Set all panels to have Id = -1 for insertion
            // ParentId -1 leaves Folder null; any other id maps by 0 - id - 1, so 0 becomes -1.
            if (iParentId > -1)
            {
                panel.Folder = new AccessControlPanelFolder();
                panel.Folder.Id = 0 - iParentId - 1;
            }
            panel.Title = itemNode.Attributes["Title"].Value;
            panel.Model = itemNode.Attributes["Model"].Value;
            panel.Type = AccessControlPanelType.Panel;
            panel.Address = panelIP != null ? panelIP.ToString() : address;
            panel.Port = iPort;
            // Only port 443 turns SSL on; every other port, including the 0 left by a failed
            // parse, leaves it off.
            panel.UseSSL = (panel.Port == 443);
            panel.UserName = itemNode.Attributes["UserName"].Value;
            byte[] b = Convert.FromBase64String(itemNode.Attributes["Password"].Value);
            panel.Password = System.Text.Encoding.Unicode.GetString(b);
            // Serial number and firmware version are set to a single space, and Manufacturer to a
            // fixed string, instead of being read from the file.
            panel.SerialNumber = " ";
            panel.FirmwareVersion = " ";
            panel.Manufacturer = "Lorreria";
            // An empty MacAddress becomes PhysicalAddress.None. Other text goes to
            // PhysicalAddress.Parse, which throws FormatException on a format it cannot read.
            panel.MacAddress = String.IsNullOrEmpty(mac) ? PhysicalAddress.None : PhysicalAddress.Parse(mac);

            // Check if any of the panels has the same IP address and Port, which is not allowed.
            AccessControlPanel existingPanel = Builder.CoordinatorDataStore.PanelGetByAddressAndPort(panel, panel.Address, iPort);
            // A match adds a message naming the address, the port and the imported panel's title;
            // the panel is still recorded.
            if (existingPanel != null)
            {
                errors += string.Format(CoordinatorText.GetText(TextId.PanelSettingsAlreadyExist), panel.Address, iPort, panel.Title);
            }

            AddressBookAccessControlPanelInfo addressBookPanelInfo = 
                new AddressBookAccessControlPanelInfo(panel, errors);            
            AccessControlPanelsImported.Add(addressBookPanelInfo);
        }

        /// <summary>
        /// Adjust the folder Ids after a folder has been renamed
        /// </summary>
        public void AdjustAccessControlPanelFolderIds(int oldFolderId, int newFolderId)
        {
            // Does the same rewrite as AdjustMapFolderIds for panel folders, except that a panel's
            // link to its folder is Folder rather than Parent. A panel without one gets a new
            // empty AccessControlPanelFolder.
            foreach (AddressBookAccessControlPanelFolderInfo panelFolderInfo in _panelFoldersImported)
            {
                if (panelFolderInfo.ControlPanelFolder.Id == oldFolderId)
                {
                    panelFolderInfo.ControlPanelFolder.Id = newFolderId;
                }
                if (panelFolderInfo.ControlPanelFolder.Parent == null)
                    panelFolderInfo.ControlPanelFolder.Parent = new AccessControlPanelFolder();
                if (panelFolderInfo.ControlPanelFolder.Parent.Id == oldFolderId)
                {
                    panelFolderInfo.ControlPanelFolder.Parent.Id = newFolderId;
                }
            }
            foreach (AddressBookAccessControlPanelInfo panelInfo in _panelsImported)
            {
                if (panelInfo.ControlPanel.Folder == null)
                    panelInfo.ControlPanel.Folder = new AccessControlPanelFolder();
                if (panelInfo.ControlPanel.Folder.Id == oldFolderId)
                {
                    panelInfo.ControlPanel.Folder.Id = newFolderId;
                }
            }
        }

        /// <summary>
        /// The number of panels that was imported without error is the total number minus any errors
        /// </summary>
        public int AccessControlPanelsImportedSuccessfully
        {
            get
            {
                int i = 0;
                // The panel counts split _panelsImported on empty versus non-empty ErrorMessage,
                // so together they cover every panel.
                foreach (AddressBookAccessControlPanelInfo panelInfo in _panelsImported)
                {
                    if (string.IsNullOrEmpty(panelInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The number of panels with errors
        /// </summary>
        public int AccessControlPanelsImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookAccessControlPanelInfo panelInfo in _panelsImported)
                {
                    if (!string.IsNullOrEmpty(panelInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The folders imported with an error
        /// </summary>
        private int AccessControlPanelFoldersImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookAccessControlPanelFolderInfo panelFolderInfo in _panelFoldersImported)
                {
                    if (!string.IsNullOrEmpty(panelFolderInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// Reads each Camera element's inner text as an id, keeping order and duplicates and
        /// skipping text that isn't a number. For example,
        /// &lt;Cameras&gt;&lt;Camera&gt;3&lt;/Camera&gt;&lt;Camera&gt;x&lt;/Camera&gt;&lt;Camera&gt;3&lt;/Camera&gt;&lt;/Cameras&gt;
        /// gives [3, 3]. Null or empty input returns an empty list before any parsing, while
        /// malformed XML throws from LoadXml.
        /// </summary>
        public List<int> GetCameraIdList(string cameraIdsXml)
        {
            List<int> cameraIdList = new List<int>();

            if (string.IsNullOrEmpty(cameraIdsXml))
            {
                return cameraIdList;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            doc.LoadXml(cameraIdsXml);
            XmlNodeList nodeList = doc.SelectNodes("Cameras/Camera");
            foreach (XmlNode cameraNode in nodeList)
            {
                int cameraId = -1;
                if (Int32.TryParse(cameraNode.InnerText, out cameraId))
                {
                    cameraIdList.Add(cameraId);
                }
            }
            return cameraIdList;
        }

        /// <summary>
        /// import a logical view from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        private void ImportLogicalViewNode(XmlElement itemNode)
        {
            string errors = string.Empty;
            LogicalView newView = new LogicalView();
            // The list starts empty so the record always has one. If GetCameraIdList throws, the
            // assignment never runs and the empty list is kept.
            List<int> cameraIdList = new List<int>();
            try
            {
                // Set all logical views to have Id = -1 for insertion
                newView.Id = -1;
                string sFolderID = itemNode.Attributes["ParentId"].Value;
                Int32 iFolderID = -1;
                // A failed parse leaves 0, so the view gets a parent with FolderId -1 next to the
                // error message.
                if (!Int32.TryParse(sFolderID, out iFolderID))
                {
                    errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                        sFolderID);
                }
                if (iFolderID > -1)
                {
                    newView.Parent = new LogicalViewFolder();
                    // Logical view folders use FolderId rather than Id, with the same 0 - id - 1
                    // mapping; ParentId 3 becomes -4.
                    newView.Parent.FolderId = 0 - iFolderID - 1;
                }
                newView.Title = itemNode.Attributes["Title"].Value;
                string cameraIdsXml = itemNode.Attributes["CameraIdsXml"].Value;
                // An empty CameraIdsXml adds a message and leaves the camera list empty.
                if (string.IsNullOrEmpty(cameraIdsXml))
                {
                    errors += CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertCameraIdsXml);
                }
                else
                {
                    cameraIdList = GetCameraIdList(cameraIdsXml);
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces any messages collected so far; fields set before the
                // failure stay on newView.
                errors = ex.Message;
            }

            AddressBookLogicalViewInfo addressBookViewInfo = new AddressBookLogicalViewInfo(newView, cameraIdList, errors);
            _lviewsImported.Add(addressBookViewInfo);
        }

        /// <summary>
        /// Adjust the folder Ids after a folder has been renamed
        /// </summary>
        public void AdjustLogicalViewFolderIds(int oldFolderId, int newFolderId)
        {
            // Does the same rewrite as AdjustMapFolderIds, matching on FolderId, and leaves a new
            // empty LogicalViewFolder on entries that had no parent.
            foreach (AddressBookLogicalViewFolderInfo viewFolderInfo in _lviewFoldersImported)
            {
                if (viewFolderInfo.ViewFolder.FolderId == oldFolderId)
                {
                    viewFolderInfo.ViewFolder.FolderId = newFolderId;
                }
                if (viewFolderInfo.ViewFolder.Parent == null)
                    viewFolderInfo.ViewFolder.Parent = new LogicalViewFolder();
                if (viewFolderInfo.ViewFolder.Parent.FolderId == oldFolderId)
                {
                    viewFolderInfo.ViewFolder.Parent.FolderId = newFolderId;
                }
            }
            foreach (AddressBookLogicalViewInfo viewInfo in _lviewsImported)
            {
                if (viewInfo.View.Parent == null)
                    viewInfo.View.Parent = new LogicalViewFolder();
                if (viewInfo.View.Parent.FolderId == oldFolderId)
                {
                    viewInfo.View.Parent.FolderId = newFolderId;
                }
            }
        }

        /// <summary>
        /// The number of logical views that was imported without error is the total number minus any errors
        /// </summary>
        public int LogicalViewsImportedSuccessfully
        {
            get
            {
                int i = 0;
                foreach (AddressBookLogicalViewInfo viewInfo in _lviewsImported)
                {
                    // The logical view counts split _lviewsImported on empty versus non-empty
                    // ErrorMessage.
                    if (string.IsNullOrEmpty(viewInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The number of logical views with errors
        /// </summary>
        public int LogicalViewsImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookLogicalViewInfo viewInfo in _lviewsImported)
                {
                    if (!string.IsNullOrEmpty(viewInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// The folders imported with an error
        /// </summary>
        private int LogicalViewFoldersImportedError
        {
            get
            {
                int i = 0;
                foreach (AddressBookLogicalViewFolderInfo viewFolderInfo in _lviewFoldersImported)
                {
                    if (!string.IsNullOrEmpty(viewFolderInfo.ErrorMessage))
                        i++;
                }
                return i;
            }
        }

        /// <summary>
        /// importing a folder from the XML file
        /// </summary>
        /// <param name="itemNode">the node to import</param>
        /// <param name="nodeType">the node type</param>
        private void ImportFolderNode(XmlElement itemNode, DirectoryNodeType nodeType)
        {
            // If parsing Id fails, TryParse leaves 0, so the folder gets Id -1. The message for a
            // bad Id reuses the parent-folder-id text.
            string errors = string.Empty;
            Int32 iFolderID = -1;
            if (!Int32.TryParse(itemNode.Attributes["Id"].Value, out iFolderID))
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                    itemNode.Attributes["Id"].Value);
            }

            Int32 iParentId = -1;
            // A failed ParentId parse also leaves 0, so the folder gets a parent with id -1 rather
            // than staying at the top level.
            if (!Int32.TryParse(itemNode.Attributes["ParentId"].Value, out iParentId))
            {
                errors += String.Format(CoordinatorText.GetText(TextId.ImportCollectorUnableToConvertParentFolderIdInTreeXml),
                    itemNode.Attributes["ParentId"].Value);
            }

            // Title is read once for every kind; a missing Title attribute throws out to
            // ImportFromFile.
            string title = itemNode.Attributes["Title"].Value;

            // Each kind uses the same mapping: Id 3 with ParentId 0 becomes folder -4 under parent
            // -1, and ParentId -1 leaves the folder at the top level with no Parent. Items use the
            // same formula for their parent, so they attach to these negative ids.
            switch (nodeType)
            {
                case DirectoryNodeType.Folder:
                    DeviceFolder folder = new DeviceFolder();
                    folder.Id = 0 - iFolderID - 1;
                    if (iParentId > -1)
                    {
                        folder.Parent = new DeviceFolder();
                        folder.Parent.Id = 0 - iParentId - 1;
                    }
                    folder.Title = title;

                    // Device folders go to FoldersImported, which this class does not declare,
                    // instead of to one of the lists in this class.
                    FoldersImported.Add(new AddressBookDeviceFolderInfo(folder, 0, itemNode.InnerText, errors));
                    break;

                case DirectoryNodeType.MapFolder:
                    MapFolder mFolder = new MapFolder();
                    mFolder.Id = 0 - iFolderID - 1;
                    if (iParentId > -1)
                    {
                        mFolder.Parent = new MapFolder();
                        mFolder.Parent.Id = 0 - iParentId - 1;
                    }
                    mFolder.Title = title;

                    AddressBookMapFolderInfo addressBookFolderInfo = new AddressBookMapFolderInfo(mFolder, errors);
                    _mapFoldersImported.Add(addressBookFolderInfo);
                    break;

                case DirectoryNodeType.WebsiteFolder:
                    WebsiteFolder wFolder = new WebsiteFolder();
                    wFolder.Id = 0 - iFolderID - 1;
                    if (iParentId > -1)
                    {
                        wFolder.Parent = new WebsiteFolder();
                        wFolder.Parent.Id = 0 - iParentId - 1;
                    }
                    wFolder.Title = title;

                    AddressBookWebsiteFolderInfo addressBookWebsiteFolderInfo = new AddressBookWebsiteFolderInfo(wFolder, errors);
                    _websiteFoldersImported.Add(addressBookWebsiteFolderInfo);
                    break;

                case DirectoryNodeType.AccessControlPanelFolder:
                    AccessControlPanelFolder acpFolder = new AccessControlPanelFolder();
                    acpFolder.Id = 0 - iFolderID - 1;
                    if (iParentId > -1)
                    {
                        acpFolder.Parent = new AccessControlPanelFolder();
                        acpFolder.Parent.Id = 0 - iParentId - 1;
                    }
                    acpFolder.Title = title;

                    AddressBookAccessControlPanelFolderInfo addressBookAcpFolderInfo = new AddressBookAccessControlPanelFolderInfo(acpFolder, errors);
                    _panelFoldersImported.Add(addressBookAcpFolderInfo);
                    break;

                case DirectoryNodeType.LogicalViewFolder:
                    LogicalViewFolder lvFolder = new LogicalViewFolder();
                    lvFolder.FolderId = 0 - iFolderID - 1;
                    if (iParentId > -1)
                    {
                        lvFolder.Parent = new LogicalViewFolder();
                        lvFolder.Parent.FolderId = 0 - iParentId - 1;
                    }
                    lvFolder.Title = title;

                    AddressBookLogicalViewFolderInfo addressBookLViewFolderInfo = new AddressBookLogicalViewFolderInfo(lvFolder, errors);
                    _lviewFoldersImported.Add(addressBookLViewFolderInfo);
                    break;

                // LoadNavigatorNodes passes only the five folder kinds, so calls from this class
                // never reach this branch.
                default:
                    break;
            }
        }

    }

}
