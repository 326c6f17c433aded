/*
 * Keeps the collector panel's snapshots, video clips and local recordings in step with a per-user
 * folder, and turns them into export output. LoadFromDisk reads an XML index plus one PNG per item
 * and rebuilds the items through the Add methods, which all end in AddItem. Save rewrites the
 * index and PNGs from the panel's CollectorItems. Export starts from the Export button or from an
 * item's export request: a dialog supplies the schedule, then snapshots are written directly,
 * local recordings are copied through the HAL, and clips are queued as scheduled tasks, with the
 * standalone player copied alongside any video. A shared WinForms timer refreshes the sizes of
 * in-progress recordings and checks free disk space until a recording stops. Apart from the player
 * paths and the folder dialog, all state lives on Builder objects, chiefly Builder.CollectorPanel,
 * whose selection drives the size total and the button states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Client.Properties;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Holds almost no state of its own. The panel's CollectorItems and CollectorItemsSelected
    /// collections are the single source that selection, save, export, size totals and button
    /// states all read, so every change to the item set goes through AddItem or RemoveItem.
    /// </summary>
    public class CoordinatorCollector
    {
        /// <summary>
        /// Both player files are looked up next to the running client and copied under the same
        /// names into the export folder. The constructor only logs a warning when either one is
        /// missing.
        /// </summary>
        private const string StandalonePlayerFileName = "TruNavPlayer.exe";
        private const string StandalonePlayerZippedDllsFileName = "player.bin";
        private const long MinimumFreeSpaceWarning = 262144000; // 250 MB
        /// <summary>
        /// Sets the copy order: the exe first, then the zipped bin. If copying the exe throws,
        /// ExportStandalonePlayer stops before the bin is attempted.
        /// </summary>
        private readonly string[] StandalonePlayerFiles = new string[] { StandalonePlayerFileName, StandalonePlayerZippedDllsFileName };

        /// <summary>
        /// These strings are the element names in the index file. LoadCollectorItem switches on
        /// them and the Save methods create elements with them, so renaming one would make existing
        /// index files load as unrecognized types.
        /// </summary>
        private class CollectorItemTypes
        {
            public const string LocalRecording = "LocalRecording";
            public const string Snapshot = "Snapshot";
            public const string VideoClip = "VideoClip";
        }

        /// <summary>
        /// Attribute names shared by the save and load paths. Bookmarks and BookmarkInfo are used
        /// as element names, not attributes. BookmarkTitle and BookmarkTimestamp reuse the same
        /// strings as Title and Timestamp, which works only because they sit on different elements.
        /// </summary>
        private class CollectorItemAttributes
        {
            public const string Id = "Id";
            public const string Title = "Title";
            public const string CameraId = "CameraId";
            public const string Timestamp = "Timestamp";
            public const string DeviceId = "DeviceId";
            public const string CameraNumber = "CameraNumber";
            public const string LocalRecordingFilename = "LocalRecordingFilename";
            public const string StartTimestamp = "StartTimestamp";
            public const string EndTimestamp = "EndTimestamp";
            public const string ByteCount = "ByteCount";
            public const string SourceName = "SourceName";
            public const string IsAlternateStream = "IsAlternateStream";
            public const string ClipFps = "ClipFps";
            public const string IsDewarpedStream = "IsDewarpedStream";
            public const string DewarpMountType = "DewarpMountType";
            public const string DewarpDisplayType = "DewarpDisplayType";
            public const string DewarpPositionX = "DewarpPositionX";
            public const string DewarpPositionY = "DewarpPositionY";
            public const string Bookmarks = "Bookmarks";
            public const string BookmarkInfo = "BookmarkInfo";
            public const string BookmarkTitle = "Title";
            public const string BookmarkTimestamp = "Timestamp";
            public const string BookmarkNotes = "Notes";
        }

        #region Constructors/Destructors

        /// <summary>
        /// Calls EnableActionButtons before any handler is attached, so Builder.CollectorPanel must
        /// already exist when this runs. Each instance adds its own set of panel handlers.
        /// </summary>
        public CoordinatorCollector()
        {
            EnableActionButtons();

            // Select All and Delete All are wired to the label-named handlers below. Export and
            // per-item export both end in DoExport.
            Builder.CollectorPanel.buttonSelectAll.Click += LabelSelectAll_Click;
            Builder.CollectorPanel.buttonDeleteAll.Click += LabelCloseAll_Click;
            Builder.CollectorPanel.buttonExport.Click += ButtonExport_Click;
            Builder.CollectorPanel.buttonBrowse.Click += (sender, e) => BrowseDirectory();
            Builder.CollectorPanel.timerDiskFreeSpaceMonitoring.Tick += TimerDiskFreeSpaceMonitoring_Tick;
            Builder.CollectorPanel.Load += CollectorPanel_Load;

            // Both paths are built from Application.StartupPath. A missing file is only logged:
            // the size estimate counts it as 0 and the export copy skips it.
            PlayerExePath = Path.Combine(Application.StartupPath, StandalonePlayerFileName);
            PlayerDllsPath = Path.Combine(Application.StartupPath, StandalonePlayerZippedDllsFileName);
            if (!File.Exists(PlayerExePath) || !File.Exists(PlayerDllsPath)) {
                CoordinatorLogging.LogWarning("Couldn't find standalone player");
            }
        }
        #endregion

        /// <summary>
        /// Only CalculateEstimatedExportFileSize reads these fields. ExportStandalonePlayerFile
        /// rebuilds its source paths from StartupPath, so changing these fields changes the size
        /// estimate but not what gets copied.
        /// </summary>
        public string PlayerExePath;
        public string PlayerDllsPath;

        #region Loading And Saving

        /// <summary>
        /// Read from the user settings on every access. If the setting changes mid-session, later
        /// loads, saves, title updates and DeleteAllCollectorFiles all work on the new folder.
        /// </summary>
        private string UserCollectorFolder
        {
            get { return Builder.CoordinatorSettings.User.FolderCollector; }
        }

        private string CollectorXmlFilePath
        {
            get { return Path.Combine(UserCollectorFolder, "CollectorItemsIndex.xml"); }
        }

        /// <summary>
        /// Does not clear the panel first. Every item that parses is added through the same Add
        /// methods as new captures, so it gets the same handlers and tooltips. An unreadable index
        /// file throws from LoadXmlFile, is logged here, and leaves nothing loaded.
        /// </summary>
        public void LoadFromDisk()
        {
            try
            {
                // One malformed item throws out of this loop, so items after it are not loaded.
                // Items already added stay in the panel.
                foreach (XmlElement itemNode in LoadXmlFile().DocumentElement.ChildNodes)
                    LoadCollectorItem(itemNode);

                // AddItem already recalculates for each item. This extra call still runs when the
                // index is empty, so the total label and buttons are set even when nothing was
                // added.
                CalculateEstimatedExportFileSize();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't load collector items", ex);
            }
        }

        /// <summary>
        /// A missing index yields an empty root element, so the load loop runs zero times and needs
        /// no separate existence check.
        /// </summary>
        private XmlDocument LoadXmlFile()
        {
            if (!File.Exists(CollectorXmlFilePath))
            {
                XmlDocument emptyXml = new XmlDocument();
                emptyXml.LoadXml("<CollectorItemsIndex></CollectorItemsIndex>");
                return emptyXml;
            }

            XmlDocument xml = new XmlDocument();
            // With the resolver set to null, external entities and DTDs referenced by the index
            // file are not fetched while loading.
            xml.XmlResolver = null;
            xml.Load(CollectorXmlFilePath);
            return xml;
        }

        /// <summary>
        /// Unknown element names are logged and skipped rather than thrown, so they do not stop the
        /// items after them. Bookmarks elements sit inside VideoClip elements and so never reach
        /// this switch.
        /// </summary>
        private void LoadCollectorItem(XmlElement itemNode)
        {
            switch (itemNode.Name)
            {
                case CollectorItemTypes.Snapshot:
                    LoadSnapshotFromFile(itemNode);
                    break;
                case CollectorItemTypes.VideoClip:
                    LoadVideoClipFromFile(itemNode);
                    break;
                case CollectorItemTypes.LocalRecording:
                    LoadLocalRecordingFromFile(itemNode);
                    break;
                default:
                    CoordinatorLogging.LogWarning(string.Format("Unrecognized type [{0}] found while loading collector", itemNode.Name));
                    break;
            }
        }

        /// <summary>
        /// Rebuilds a snapshot from its attributes and its Guid-named PNG. The stored ByteCount is
        /// not read: the size is recomputed from the decoded image.
        /// </summary>
        private void LoadSnapshotFromFile(XmlElement itemNode)
        {
            // GetAttribute returns an empty string for a missing attribute, and Convert.ToInt32
            // throws on an empty string, so a snapshot without CameraId ends the whole load.
            int cameraId = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.CameraId));
            Camera camera = Builder.CoordinatorDataStore.CameraGet(cameraId);
            Guid id = new Guid(itemNode.GetAttribute(CollectorItemAttributes.Id));
            string title = itemNode.GetAttribute(CollectorItemAttributes.Title);
            // The PNG is named after the item Guid, matching SaveSnapshot. If the image is
            // missing, the entry is dropped silently and not re-saved on the next Save.
            string pictureFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, id);
            if (!File.Exists(pictureFilepath))
                return;

            Bitmap picture = LoadImage(pictureFilepath);
            // RoundtripKind keeps the DateTime Kind that SaveSnapshot wrote, so a local timestamp
            // comes back as local and a UTC one as UTC, with no shift.
            DateTime timestamp = XmlConvert.ToDateTime(itemNode.GetAttribute(CollectorItemAttributes.Timestamp), XmlDateTimeSerializationMode.RoundtripKind);
            GetThumbnail(picture);

            Video video = null;
            // A stored CameraId of -1 (or any unknown camera) still loads the snapshot, with no
            // Video. Later handlers check item.Video for null before using it.
            if (camera != null)
                video = new Video(camera);

            // The size is the JPEG length of the loaded bitmap, the same value AddSnapshot
            // computes for new captures.
            long pictureFileSize = GetSnapshotSize(picture);
            CollectorItemSnapshot item = AddSnapshot(video, picture, timestamp, title);
            // AddSnapshot generates a fresh item, so the persisted Guid and size are copied over
            // afterwards to keep file names stable across sessions.
            item.Id = id;
            item.FileSize = pictureFileSize;
        }

        /// <summary>
        /// Copies the decoded image into a new Bitmap so that both the stream and the file can
        /// close. GDI+ images built from a stream need that stream for their lifetime, and an open
        /// handle would make the File.Create in SaveSnapshot fail on the same path.
        /// </summary>
        private Bitmap LoadImage(string filepath)
        {
            using (FileStream stream = new FileStream(filepath, FileMode.Open))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Returns quietly, without logging, when the camera or the thumbnail PNG is missing. Those
        /// entries disappear from the index at the next Save.
        /// </summary>
        private void LoadVideoClipFromFile(XmlElement itemNode)
        {
            int cameraId = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.CameraId));
            Camera camera = Builder.CoordinatorDataStore.CameraGet(cameraId);
            // Unlike snapshots, video clips are dropped when their camera no longer exists,
            // because playback and export need item.Video.Camera.
            if (camera == null)
                return;

            Guid id = new Guid(itemNode.GetAttribute(CollectorItemAttributes.Id));
            string title = itemNode.GetAttribute(CollectorItemAttributes.Title);
            // DeviceId and CameraNumber must be present integers, otherwise Convert.ToInt32 throws
            // and loading stops, even though the rebuilt clip takes its camera only from CameraId.
            int deviceId = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.DeviceId));
            int cameraNumber = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.CameraNumber));
            string sourceName = itemNode.GetAttribute(CollectorItemAttributes.SourceName);
            // bool.Parse throws when the attribute is missing, unlike IsDewarpedStream below, so
            // IsAlternateStream is required on every clip entry.
            bool isAlternateStream = bool.Parse(itemNode.GetAttribute(CollectorItemAttributes.IsAlternateStream));

            string thumbnailFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, id);
            if (!File.Exists(thumbnailFilepath))
                return;

            Bitmap thumbnail = LoadImage(thumbnailFilepath);
            DateTime startTime = XmlConvert.ToDateTime(itemNode.GetAttribute(CollectorItemAttributes.StartTimestamp), XmlDateTimeSerializationMode.RoundtripKind);
            DateTime endTime = XmlConvert.ToDateTime(itemNode.GetAttribute(CollectorItemAttributes.EndTimestamp), XmlDateTimeSerializationMode.RoundtripKind);
            // The stored ByteCount becomes the clip's FileSize and its tooltip estimate. Reloaded
            // clips are not re-estimated from the device.
            long byteCount = long.Parse(itemNode.GetAttribute(CollectorItemAttributes.ByteCount));

            bool isDewarpedStream;
            // Entries without IsDewarpedStream, or with an unparseable value, fall back to a plain
            // Video instead of failing the whole load.
            if (!bool.TryParse(itemNode.GetAttribute(CollectorItemAttributes.IsDewarpedStream), out isDewarpedStream))
                isDewarpedStream = false;

            Video video;
            if (isDewarpedStream)
            {
                // These converters turn back the display texts that SaveVideoClip writes through
                // GetDisplayText, so the text for each mount and display type must stay stable
                // across sessions.
                DewarpMountType mountType = DewarpMountTypeConverter.GetDewarpDisplayType(itemNode.GetAttribute(CollectorItemAttributes.DewarpMountType));
                DewarpDisplayType displayType = DewarpDisplayTypeConverter.GetDewarpDisplayType(itemNode.GetAttribute(CollectorItemAttributes.DewarpDisplayType));
                // XmlConvert uses invariant formatting on both save and load, so a stored position
                // such as 0.25 parses the same under any UI culture.
                float positionX = XmlConvert.ToSingle(itemNode.GetAttribute(CollectorItemAttributes.DewarpPositionX));
                float positionY = XmlConvert.ToSingle(itemNode.GetAttribute(CollectorItemAttributes.DewarpPositionY));

                VideoView videoView = new VideoView(camera);
                videoView.IsDewarpStream = true;
                videoView.MountType = mountType;
                videoView.DisplayType = displayType;
                videoView.Position = new PointF(positionX, positionY);
                video = videoView;
            }
            else
            {
                video = new Video(camera);
            }
            // Set after the Video or VideoView is chosen, so the stream flag applies to both
            // kinds.
            video.IsAlternateStream = isAlternateStream;

            List<BookmarkInfo> bookmarks = GetBookmarks(itemNode);
            bool isBookmarkAvailable = bookmarks != null && bookmarks.Count > 0;
            // Uses the title overload, so the stored title is kept instead of a new generated one,
            // and the clip is built with the false removal flag.
            CollectorItemVideoClip item = AddVideoClip(video, thumbnail, startTime, endTime, byteCount, title, isBookmarkAvailable);
            item.Id = id;
            item.FileSize = byteCount;
            // Bookmarks are assigned after construction. The icon choice above only needs to know
            // whether any exist.
            item.Bookmarks = bookmarks;
        }

        /// <summary>
        /// Reads bookmarks from the first child of a clip element.
        /// </summary>
        private List<BookmarkInfo> GetBookmarks(XmlElement itemNode)
        {
            // Bookmarks are read only from the first child element. SaveVideoClip appends a single
            // Bookmarks child, so that first child is the Bookmarks node.
            if (itemNode.ChildNodes.Count == 0)
                return null;

            XmlNode bookmarksNode = itemNode.FirstChild;
            if (bookmarksNode == null)
                return null;

            // Returns an empty list when a Bookmarks element has no children and null when the
            // clip has no child at all. Either case gives isBookmarkAvailable false.
            List<BookmarkInfo> bookmarks = new List<BookmarkInfo>();
            foreach (XmlNode bookmarkNode in bookmarksNode.ChildNodes)
            {
                BookmarkInfo bookmark = new BookmarkInfo();
                // Missing Title, Notes or Timestamp attributes make the indexer return null and
                // throw. The exception escapes to LoadFromDisk and stops loading the rest of the
                // items.
                bookmark.Title = bookmarkNode.Attributes[CollectorItemAttributes.BookmarkTitle].Value;
                bookmark.Notes = bookmarkNode.Attributes[CollectorItemAttributes.BookmarkNotes].Value;
                bookmark.Timestamp = XmlConvert.ToDateTime(bookmarkNode.Attributes[CollectorItemAttributes.BookmarkTimestamp].Value, XmlDateTimeSerializationMode.RoundtripKind);
                bookmarks.Add(bookmark);
            }
            return bookmarks;
        }

        /// <summary>
        /// Local recordings are dropped when their camera or their thumbnail is gone. The recording
        /// file itself may be missing; only its size then reads 0.
        /// </summary>
        private void LoadLocalRecordingFromFile(XmlElement itemNode)
        {
            int cameraId = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.CameraId));
            // DeviceId must parse as an integer even though it is not used afterwards, because a
            // missing value makes Convert.ToInt32 throw and stops the whole load.
            int deviceId = Convert.ToInt32(itemNode.GetAttribute(CollectorItemAttributes.DeviceId));
            Camera camera = Builder.CoordinatorDataStore.CameraGet(cameraId);
            if (camera == null)
                return;

            Guid id = new Guid(itemNode.GetAttribute(CollectorItemAttributes.Id));
            string title = itemNode.GetAttribute(CollectorItemAttributes.Title);
            string filename = itemNode.GetAttribute(CollectorItemAttributes.LocalRecordingFilename);
            // The recording file is looked up under the current FolderLocalRecordings setting, so
            // moving that folder between sessions leaves the item with size 0.
            string filepath = Path.Combine(Builder.CoordinatorSettings.User.FolderLocalRecordings, filename);
            // Local recording thumbnails are keyed by the recording filename, not the Guid.
            // SaveLocalRecording writes them under Path.GetFileName(Filename), so both sides must
            // keep using the same key.
            string thumbnailFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, filename);
            if (!File.Exists(thumbnailFilepath))
                return;

            Bitmap thumbnail = LoadImage(thumbnailFilepath);
            DateTime startTime = XmlConvert.ToDateTime(itemNode.GetAttribute(CollectorItemAttributes.StartTimestamp), XmlDateTimeSerializationMode.RoundtripKind);
            DateTime endTime = XmlConvert.ToDateTime(itemNode.GetAttribute(CollectorItemAttributes.EndTimestamp), XmlDateTimeSerializationMode.RoundtripKind);
            Video video = new Video(camera);
            // The size comes from the recording file on disk now, not from the stored ByteCount,
            // so a recording deleted outside the client reloads with size 0.
            long fileSize = GetFileSize(filepath);
            // The stored end time is passed as endTime. Any value other than DateTime.MinValue
            // takes the completed branch of the private overload, so the item comes back
            // selectable.
            AddLocalRecording(video, thumbnail, startTime, endTime, filename, fileSize, title);
        }

        /// <summary>
        /// Writes every PNG first and the index last. An exception from any item's save escapes
        /// before SaveXmlFile, so the previous index file stays as it was.
        /// </summary>
        public void Save()
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<CollectorItemsIndex></CollectorItemsIndex>");
            // The index is rebuilt from scratch on every save, so items not in the panel are
            // dropped from it. Their PNG files are left in place.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
                SaveCollectorItem(xml, item);

            SaveXmlFile(xml);
        }

        /// <summary>
        /// The local recording test comes before the video clip test because recordings are a
        /// subclass of the clip type. Swapping the order would save recordings as plain clips.
        /// </summary>
        private void SaveCollectorItem(XmlDocument xml, CollectorItem item)
        {
            if (item is CollectorItemSnapshot)
                SaveSnapshot(xml, item as CollectorItemSnapshot);
            else if (item is CollectorItemLocalRecording)
                SaveLocalRecording(xml, item as CollectorItemLocalRecording);
            else if (item is CollectorItemVideoClip)
                SaveVideoClip(xml, item as CollectorItemVideoClip);
        }

        /// <summary>
        /// File.Create truncates any existing PNG with the same Guid name, so the file always
        /// matches the in-memory picture.
        /// </summary>
        private void SaveSnapshot(XmlDocument xml, CollectorItemSnapshot snapshot)
        {
            string pictureFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, snapshot.Id);
            // The snapshot image is rewritten on every save, even when nothing changed.
            using (FileStream file = File.Create(pictureFilepath))
                snapshot.Picture.Save(file, ImageFormat.Png);

            XmlElement element = CreateElement(xml, CollectorItemTypes.Snapshot);
            element.SetAttribute(CollectorItemAttributes.Id, snapshot.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.Title, snapshot.Title);
            if (snapshot.Video == null)
            {
                // -1 marks a snapshot with no camera. On load, CameraGet(-1) is expected to find
                // nothing, so the item loads with a null Video.
                element.SetAttribute(CollectorItemAttributes.CameraId, "-1");
                element.SetAttribute(CollectorItemAttributes.DeviceId, "-1");
            }
            else
            {
                // A non-null Video is assumed to carry a Camera and a Device. The null-Video case
                // above is the only camera-less form written.
                element.SetAttribute(CollectorItemAttributes.CameraId, snapshot.Video.Camera.Id.ToString());
                element.SetAttribute(CollectorItemAttributes.DeviceId, snapshot.Video.Camera.Device.Id.ToString());
            }
            element.SetAttribute(CollectorItemAttributes.Timestamp, XmlConvert.ToString(snapshot.Timestamp, XmlDateTimeSerializationMode.RoundtripKind));
            // ByteCount is written for snapshots but LoadSnapshotFromFile ignores it and
            // recomputes the size.
            element.SetAttribute(CollectorItemAttributes.ByteCount, snapshot.FileSize.ToString());
        }

        /// <summary>
        /// The thumbnail is keyed by the item Guid, the same key LoadVideoClipFromFile reads.
        /// </summary>
        private void SaveVideoClip(XmlDocument xmlDoc, CollectorItemVideoClip videoClip)
        {
            string thumbnailFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, videoClip.Id);
            using (FileStream file = File.Create(thumbnailFilepath))
                videoClip.Thumbnail.Save(file, ImageFormat.Png);

            XmlElement element = CreateElement(xmlDoc, CollectorItemTypes.VideoClip);
            element.SetAttribute(CollectorItemAttributes.Id, videoClip.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.Title, videoClip.Title);
            element.SetAttribute(CollectorItemAttributes.CameraId, videoClip.Video.Camera.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.DeviceId, videoClip.Video.Camera.Device.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.CameraNumber, videoClip.Video.Camera.Number.ToString());
            element.SetAttribute(CollectorItemAttributes.StartTimestamp, XmlConvert.ToString(videoClip.StartTime, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttribute(CollectorItemAttributes.EndTimestamp, XmlConvert.ToString(videoClip.EndTime, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttribute(CollectorItemAttributes.ByteCount, videoClip.FileSize.ToString());
            // SourceName and ClipFps are written with fixed values and never read back on load.
            element.SetAttribute(CollectorItemAttributes.SourceName, "");
            element.SetAttribute(CollectorItemAttributes.IsAlternateStream, videoClip.IsAlternateStream.ToString());
            element.SetAttribute(CollectorItemAttributes.ClipFps, "0");

            // Only a VideoView writes dewarp attributes. A plain Video writes none, and on load
            // the TryParse fallback turns it back into a plain Video. A VideoView whose
            // IsDewarpStream is false writes "False", so it also reloads as a plain Video.
            VideoView videoView = videoClip.Video as VideoView;
            if (videoView != null)
            {
                element.SetAttribute(CollectorItemAttributes.IsDewarpedStream, videoView.IsDewarpStream.ToString());
                // GetDisplayText here pairs with the converters used on load. Both sides must map
                // each enum value to and from the same text.
                element.SetAttribute(CollectorItemAttributes.DewarpMountType, DewarpMountTypeConverter.GetDisplayText(videoView.MountType));
                element.SetAttribute(CollectorItemAttributes.DewarpDisplayType, DewarpDisplayTypeConverter.GetDisplayText(videoView.DisplayType));
                // The dewarp position is stored in standard coordinates from the viewer rather
                // than the raw Position, and is restored directly into VideoView.Position on load.
                PointF position = Builder.CoordinatorViewer.CalculateStandardPosition(videoView);
                element.SetAttribute(CollectorItemAttributes.DewarpPositionX, XmlConvert.ToString(position.X));
                element.SetAttribute(CollectorItemAttributes.DewarpPositionY, XmlConvert.ToString(position.Y));
            }

            // No Bookmarks element is written for a null or empty list. GetBookmarks then finds no
            // child and returns null.
            if (videoClip.Bookmarks == null || videoClip.Bookmarks.Count == 0)
                return;

            XmlElement bookmarksElement = CreateElement(xmlDoc, CollectorItemAttributes.Bookmarks);
            foreach (BookmarkInfo bookmark in videoClip.Bookmarks)
            {
                XmlElement bookmarkElement = CreateElement(xmlDoc, CollectorItemAttributes.BookmarkInfo);
                bookmarkElement.SetAttribute(CollectorItemAttributes.BookmarkTitle, bookmark.Title);
                bookmarkElement.SetAttribute(CollectorItemAttributes.BookmarkTimestamp, XmlConvert.ToString(bookmark.Timestamp, XmlDateTimeSerializationMode.RoundtripKind));
                bookmarkElement.SetAttribute(CollectorItemAttributes.BookmarkNotes, bookmark.Notes);
                bookmarksElement.AppendChild(bookmarkElement);
            }
            // The clip element has no other child elements, so Bookmarks becomes its first child,
            // which is the position GetBookmarks reads. Adding another child element before this
            // would make GetBookmarks read that one instead.
            element.AppendChild(bookmarksElement);
        }

        /// <summary>
        /// Only complete recordings get a thumbnail and an index entry.
        /// </summary>
        private void SaveLocalRecording(XmlDocument xml, CollectorItemLocalRecording localRecording)
        {
            // Recordings still in progress are not written to the index, so a recording running at
            // save time is absent after restart.
            if (!localRecording.IsComplete)
                return;

            string thumbnailFilepath = string.Format("{0}\\{1}.png", UserCollectorFolder, Path.GetFileName(localRecording.Filename));
            using (FileStream file = File.Create(thumbnailFilepath))
                localRecording.Thumbnail.Save(file, ImageFormat.Png);

            XmlElement element = CreateElement(xml, CollectorItemTypes.LocalRecording);
            element.SetAttribute(CollectorItemAttributes.Id, localRecording.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.Title, localRecording.Title);
            element.SetAttribute(CollectorItemAttributes.CameraId, localRecording.Video.Camera.Id.ToString());
            element.SetAttribute(CollectorItemAttributes.DeviceId, localRecording.Video.Camera.Device.Id.ToString());
            // The full Filename value is stored, and on load it is combined with the current
            // FolderLocalRecordings folder.
            element.SetAttribute(CollectorItemAttributes.LocalRecordingFilename, localRecording.Filename);
            element.SetAttribute(CollectorItemAttributes.StartTimestamp, XmlConvert.ToString(localRecording.StartTime, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttribute(CollectorItemAttributes.EndTimestamp, XmlConvert.ToString(localRecording.EndTime, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttribute(CollectorItemAttributes.ByteCount, localRecording.FileSize.ToString());
        }

        private XmlElement CreateElement(XmlDocument xmlDoc, string elementName)
        {
            XmlElement element = xmlDoc.CreateElement(elementName);
            // Every created element is appended to the document root, including Bookmarks and
            // BookmarkInfo elements. SaveVideoClip then re-appends them under their real parent,
            // and AppendChild moves an existing node, so each ends up in the right place.
            xmlDoc.DocumentElement.AppendChild(element);
            return element;
        }

        /// <summary>
        /// XmlDocument.Save replaces the whole index file. A missing collector folder makes it
        /// throw, and nothing here catches that.
        /// </summary>
        private void SaveXmlFile(XmlDocument xml)
        {
            xml.Save(CollectorXmlFilePath);
        }

        private void UpdateCollectorItem(CollectorItem item)
        {
            if (item is CollectorItemSnapshot)
                UpdateSnapshot(item as CollectorItemSnapshot);
            else if (item is CollectorItemLocalRecording)
                UpdateLocalRecording(item as CollectorItemLocalRecording);
            else if (item is CollectorItemVideoClip)
                UpdateVideoClip(item as CollectorItemVideoClip);
        }

        /// <summary>
        /// Reloads the saved index, changes only the Title attribute of matching Snapshot entries,
        /// and writes the whole file back. Other unsaved changes in the panel are not written by
        /// this path.
        /// </summary>
        private void UpdateSnapshot(CollectorItemSnapshot snapshot)
        {
            // Title edits are written straight into the saved index. If no index exists yet, the
            // rename is kept only in memory until the next full Save.
            if (!File.Exists(CollectorXmlFilePath))
                return;

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(CollectorXmlFilePath);
            // The loop keeps going after a match, so every entry carrying the same Id gets the new
            // title. An entry without a Title attribute is left unchanged.
            foreach (XmlNode node in xml.SelectNodes("/CollectorItemsIndex/Snapshot"))
            {
                // A missing Id attribute here throws a NullReferenceException, which is caught and
                // reported by collectorItem_ItemNameChanged.
                if (node.Attributes[CollectorItemAttributes.Id].Value != snapshot.Id.ToString())
                    continue;

                XmlAttribute titleAttribute = node.Attributes[CollectorItemAttributes.Title];
                if (titleAttribute != null)
                    titleAttribute.Value = snapshot.Title;
            }
            xml.Save(CollectorXmlFilePath);
        }

        /// <summary>
        /// Same pattern as UpdateSnapshot, limited to VideoClip elements. Only the title changes;
        /// bookmarks and times stay as last saved.
        /// </summary>
        private void UpdateVideoClip(CollectorItemVideoClip videoClip)
        {
            if (!File.Exists(CollectorXmlFilePath))
                return;

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(CollectorXmlFilePath);
            foreach (XmlNode node in xml.SelectNodes("/CollectorItemsIndex/VideoClip"))
            {
                if (node.Attributes[CollectorItemAttributes.Id].Value != videoClip.Id.ToString())
                    continue;

                XmlAttribute titleAttribute = node.Attributes[CollectorItemAttributes.Title];
                if (titleAttribute != null)
                    titleAttribute.Value = videoClip.Title;
            }
            xml.Save(CollectorXmlFilePath);
        }

        /// <summary>
        /// Same pattern for LocalRecording elements. An in-progress recording has no entry yet, so
        /// its rename lands only in memory until a Save after it completes.
        /// </summary>
        private void UpdateLocalRecording(CollectorItemLocalRecording localRecording)
        {
            if (!File.Exists(CollectorXmlFilePath))
                return;

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(CollectorXmlFilePath);
            foreach (XmlNode node in xml.SelectNodes("/CollectorItemsIndex/LocalRecording"))
            {
                if (node.Attributes[CollectorItemAttributes.Id].Value != localRecording.Id.ToString())
                    continue;

                XmlAttribute titleAttribute = node.Attributes[CollectorItemAttributes.Title];
                if (titleAttribute != null)
                    titleAttribute.Value = localRecording.Title;
            }
            xml.Save(CollectorXmlFilePath);
        }

        #endregion

        #region Event Originators

        /// <summary>
        /// A double click on the collector area shows or hides the collector through the main
        /// coordinator. The mouse details are not used.
        /// </summary>
        public void Collector_MouseDoubleClicked(MouseEventArgs e)
        {
            Builder.CoordinatorMain.ToggleCollector();
        }
        #endregion

        #region Subscribing To Other Events

        public void CoordinatorHal_VideoStateChanged(Video video)
        {
            // This runs on any state change. Only a video that has left LocalRecordingInProgress
            // can complete a matching in-progress recording item.
            if (video.State == VideoState.LocalRecordingInProgress)
                return;

            // Building the in-progress list first lets the common case, with no open recordings,
            // return before the per-item comparison.
            List<CollectorItemLocalRecording> localRecordingItems = GetLocalRecordingItemInProgress();
            if (localRecordingItems.Count == 0)
                return;

            foreach (CollectorItemLocalRecording localRecordingItem in localRecordingItems)
            {
                if (localRecordingItem.Video != video)
                    continue;

                // LocalRecordingStopped resolves the item again by video. Once that item is
                // complete, later matches in this loop find nothing.
                LocalRecordingStopped(video);
            }
        }

        #endregion

        #region Public Methods And Properties

        private Bitmap GetThumbnail(Image image)
        {
            // The thumbnail is a fixed 64x48 and ignores the source aspect ratio.
            return new Bitmap(image, 64, 48);
        }

        /// <summary>
        /// Gets the collector item title that uses the format of [Date]_at_[Time]_from_[Camera Title]_on_[Device Title]
        /// </summary>
        public string GetCollectorItemTitle(Camera camera, DateTime startTime)
        {
            // extCount is computed but not used in the title.
            int extCount = camera.Device.Capabilities.ExportedVideoFileExtensions.Length;
            // The time uses dots as separators, so a start time of 14:05:09 appears as "14.05.09".
            // Camera and device titles are inserted as they are; any invalid file name characters
            // in them are replaced only later, in GetFileName.
            return string.Format("{0:yyyy-MM-dd}_at_{0:HH.mm.ss}_from_{1}_on_{2}", startTime, camera.Title, camera.Device.Title);
        }

        private string GetFileName(CollectorItem item)
        {
            char[] invalidFilenameChars = Path.GetInvalidFileNameChars();
            char invalidFilenamesReplacementChar = '_';
            // GetFileName rewrites item.Title itself when it contains invalid characters, so
            // exporting permanently changes the displayed title. Example: "a/b" becomes "a_b".
            if (item.Title.LastIndexOfAny(Path.GetInvalidFileNameChars()) == -1)
                return item.Title;

            foreach (char invalidChar in invalidFilenameChars)
                item.Title = item.Title.Replace(invalidChar, invalidFilenamesReplacementChar);

            return item.Title;
        }

        /// <summary>
        /// Decides the export file extension from the item type and the device type.
        /// </summary>
        private string GetFileExtension(CollectorItem item)
        {
            if (item == null)
                return string.Empty;

            // The snapshot test runs before item.Video is touched, so snapshots without a camera
            // still get "jpg" instead of throwing. Every non-snapshot item must carry a Video with
            // a Camera and a Device.
            if (item is CollectorItemSnapshot)
                return "jpg";

            DeviceType type = item.Video.Camera.Device.Type;
            string[] fileExtensions = Builder.CoordinatorHal.GetExportedVideoFileExtensionsForDeviceType(type);
            if (fileExtensions == null || fileExtensions.Length == 0)
                return "video";
            else if (fileExtensions.Length == 1)
                return fileExtensions[0];
            else
                return fileExtensions[1];
        }

        /// <summary>
        /// Builds "title.ext". For example, a title "t" with extension "jpg" gives "t.jpg". Because
        /// it goes through GetFileName, the item title is sanitized as a side effect.
        /// </summary>
        private string GetFilenameWithExtension(CollectorItem item)
        {
            return string.Format("{0}.{1}", GetFileName(item), GetFileExtension(item));
        }

        private string GetFilenameWithExtension(CollectorItem item, int fileCopyNumber)
        {
            return string.Format("{0} ({1}).{2}", GetFileName(item), fileCopyNumber, GetFileExtension(item));
        }

        private long GetSnapshotSize(Image image)
        {
            try
            {
                using (MemoryStream mem = new MemoryStream())
                {
                    // The size estimate is the JPEG-encoded length, matching the "jpg" export
                    // extension, not the PNG kept in the collector folder. Encoding failures count
                    // as 0 bytes.
                    image.Save(mem, ImageFormat.Jpeg);
                    return mem.Length;
                }
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Snapshots from the active viewer are titled after the viewer name and the timestamp's
        /// default ToString, which follows the current culture and may contain characters such as
        /// '/' or ':'. GetFileName replaces these on export. Any other snapshot needs a non-null
        /// video, because its camera is used for the title.
        /// </summary>
        public CollectorItemSnapshot AddSnapshot(Video video, Bitmap picture, DateTime timestamp, bool isActiveViewerSnapshot)
        {
            string title;
            // Chooses between the viewer-based title and the camera-based title.
            if (isActiveViewerSnapshot)
                title = string.Format("{0}_Snapshot_{1}", Builder.ViewerPanel.ActiveViewer.Name, timestamp);
            else
                title = GetCollectorItemTitle(video.Camera, timestamp);

            return AddSnapshot(video, picture, timestamp, title);
        }

        /// <summary>
        /// Computes the thumbnail and the JPEG size estimate, then adds the item.
        /// </summary>
        public CollectorItemSnapshot AddSnapshot(Video video, Bitmap picture, DateTime timestamp, string title)
        {
            Bitmap pictureThumbnail = GetThumbnail(picture);
            long pictureFileSize = GetSnapshotSize(picture);
            CollectorItemSnapshot item = new CollectorItemSnapshot(title, video, pictureThumbnail, picture, timestamp, pictureFileSize);
            AddItem(item);
            item.SetToolTip(CoordinatorText.GetText(TextId.ToolTipCloseSnapshot));

            // Print, preview and email handlers are attached only to snapshots. AddItem attaches
            // the handlers common to every item type.
            item.PrintImage += collectorItemSnapshot_PrintImage;
            item.PrintPreviewImage += collectorItemSnapshot_PrintPreviewImage;
            item.EmailImage += collectorItemSnapshot_EmailImage;

            return item;
        }

        /// <summary>
        /// The item argument is ignored: exporting one item runs the same dialog and export as the
        /// Export button, over the whole current selection.
        /// </summary>
        public void Item_ExportItem(CollectorItem item)
        {
            DoExport();
        }

        /// <summary>
        /// Takes a live snapshot from the HAL for the thumbnail. A failed size estimate is
        /// swallowed and leaves 0, which GetFormattedFileSize shows with its zero label.
        /// </summary>
        public CollectorItemVideoClip AddVideoClip(Video video, DateTime startTime, DateTime endTime, bool isBookmarkAvailable)
        {
            // The full snapshot is used only to produce the 64x48 thumbnail.
            Bitmap picture = Builder.CoordinatorHal.ExportSnapshot(video);
            Bitmap pictureThumbnail = GetThumbnail(picture);
            long fileSize = 0;
            try
            {
                fileSize = Builder.CoordinatorHal.ExportVideoEstimatedFileSize(video, startTime, endTime);
            }
            catch{}

            return AddVideoClip(video, pictureThumbnail, startTime, endTime, fileSize, isBookmarkAvailable);
        }

        /// <summary>
        /// Used for new clips. The title is generated from the camera and the start time.
        /// </summary>
        public CollectorItemVideoClip AddVideoClip(Video video, Bitmap thumbnail, DateTime startTime, DateTime endTime, long estimatedFileSize, bool isBookmarkAvailable)
        {
            string title = GetCollectorItemTitle(video.Camera, startTime);
            string toolTip = string.Format(CoordinatorText.GetText(TextId.ToolTipCompleteVideo), GetFormattedFileSize(estimatedFileSize));
            // The generated-title overload marks the clip as safe to remove, while the reload
            // overload below passes false.
            bool isSafeToRemove = true;
            CollectorItemVideoClip item = new CollectorItemVideoClip(title, video, thumbnail, startTime, endTime, estimatedFileSize, isSafeToRemove);
            if (isBookmarkAvailable)
                SetVideoExportWithBookmarksIcon(item);
            AddItem(item);
            item.SetToolTip(toolTip);
            return item;
        }

        /// <summary>
        /// Used by LoadVideoClipFromFile. It differs from the overload above only in taking the
        /// stored title and in the false removal flag.
        /// </summary>
        public CollectorItemVideoClip AddVideoClip(Video video, Bitmap thumbnail, DateTime startTime, DateTime endTime, long estimatedFileSize, string title, bool isBookmarkAvailable)
        {
            string toolTip = string.Format(CoordinatorText.GetText(TextId.ToolTipCompleteVideo), GetFormattedFileSize(estimatedFileSize));
            bool isSafeToRemove = false;
            CollectorItemVideoClip item = new CollectorItemVideoClip(title, video, thumbnail, startTime, endTime, estimatedFileSize, isSafeToRemove);
            if (isBookmarkAvailable)
                SetVideoExportWithBookmarksIcon(item);
            AddItem(item);
            item.SetToolTip(toolTip);
            return item;
        }

        private void SetVideoExportWithBookmarksIcon(CollectorItemVideoClip item)
        {
            item.panelIcon.BackgroundImage = Resources.Timeline_ExportVideo_Bookmark;
        }

        /// <summary>
        /// The start time is the local clock here, not the device time that LocalRecordingStopped
        /// may use for the end.
        /// </summary>
        public CollectorItemLocalRecording AddLocalRecording(Video video)
        {
            DateTime timestamp = DateTime.Now;
            Bitmap picture = Builder.CoordinatorHal.ExportSnapshot(video);
            Bitmap pictureThumbnail = GetThumbnail(picture);
            // The call below passes this generated title in the fileName slot and string.Empty in
            // the title slot. The private overload then copies the file name into the title, so a
            // new recording starts with its Filename equal to its title.
            string title = GetCollectorItemTitle(video.Camera, timestamp);
            // DateTime.MinValue as the end time is the marker for "still recording" in the private
            // overload.
            return AddLocalRecording(video, pictureThumbnail, timestamp, DateTime.MinValue, title, 0, string.Empty);
        }

        private CollectorItemLocalRecording AddLocalRecording(Video video, Bitmap thumbnail, DateTime startTime, DateTime endTime, string fileName, long fileSize, string title)
        {
            // An empty title falls back to the file name. Recordings that were just started pass
            // an empty file name, so their title comes from the caller's generated title instead.
            if (title == string.Empty)
                title = fileName;

            CollectorItemLocalRecording item;
            // An open recording cannot be selected for export, and it starts the disk space timer
            // that updates its size.
            if (endTime == DateTime.MinValue)
            {
                item = new CollectorItemLocalRecording(title, video, thumbnail, startTime, fileName);
                item.SetToolTip(CoordinatorText.GetText(TextId.ToolTipStopLocalRecording));
                item.EnableCheckBoxSelected(false);
                Builder.CollectorPanel.timerDiskFreeSpaceMonitoring.Start();
            }
            else
            {
                item = new CollectorItemLocalRecording(title, video, thumbnail, startTime, endTime, fileName, fileSize);
                item.SetToolTip(CoordinatorText.GetText(TextId.ToolTipCompleteLocalRecording));
                item.EnableCheckBoxSelected(true);
            }

            // Sets FileSize again after either constructor. New recordings pass 0 and stay at 0
            // until the first timer tick or until the recording stops.
            item.FileSize = fileSize;
            AddItem(item);
            return item;
        }

        /// <summary>
        /// Also called from CoordinatorHal_VideoStateChanged once a video leaves the recording
        /// state. Returns early when no open item exists for that video.
        /// </summary>
        public void LocalRecordingStopped(Video video)
        {
            // The timer is shared. Stopping one recording halts free-space checks and size updates
            // for any other recording still running.
            Builder.CollectorPanel.timerDiskFreeSpaceMonitoring.Stop();
            CollectorItemLocalRecording localRecordingItem = GetCollectorItemLocalRecording(video);
            if (localRecordingItem == null)
                return;

            // Refreshes the size before marking the item stopped, so the final FileSize reflects
            // the file as it is on disk when the recording ends.
            UpdateLocalRecordingFileSize(localRecordingItem);
            DateTime time = Builder.CoordinatorHal.GetDeviceDateTime(video);
            // The device's own recorded end time is preferred. Device clock time is the fallback
            // when none was recorded.
            if (video.LocalFileRecording != null && video.LocalFileRecording.EndTime != DateTime.MinValue)
            {
                DateTime endtime = video.LocalFileRecording.EndTime;
                localRecordingItem.LocalRecordingStopped(endtime);
            }
            else
            {
                localRecordingItem.LocalRecordingStopped(time);
            }
            // IsComplete is checked after LocalRecordingStopped, so the item only becomes
            // selectable if stopping actually completed it.
            if (localRecordingItem.IsComplete)
            {
                localRecordingItem.SetToolTip(CoordinatorText.GetText(TextId.ToolTipCompleteLocalRecording));
                localRecordingItem.EnableCheckBoxSelected(true);
            }

            // The newly complete item may already be selected, so the total and the Export button
            // are recomputed.
            CalculateEstimatedExportFileSize();
        }

        /// <summary>
        /// Runs only while the timer is enabled. AddLocalRecording starts it, and
        /// LocalRecordingStopped, a low-space warning or an error stops it.
        /// </summary>
        private void TimerDiskFreeSpaceMonitoring_Tick(object sender, EventArgs e)
        {
            try
            {
                UpdateLocalRecordingInProgressFileSize();
                CalculateEstimatedExportFileSize();

                // Path.GetPathRoot turns a folder such as "C:\data\x" into "C:\". If DriveInfo
                // cannot be created for that root, the catch below stops the timer.
                string driveLetter = Path.GetPathRoot(SettingsMachine.Folder);
                DriveInfo drive = new DriveInfo(driveLetter);
                // The warning fires at or below 250 MB (262144000 bytes) free on the drive of
                // SettingsMachine.Folder. The timer stops first, so the message box appears only
                // once instead of on every tick.
                if (drive.AvailableFreeSpace > MinimumFreeSpaceWarning)
                    return;

                Builder.CollectorPanel.timerDiskFreeSpaceMonitoring.Stop();
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.MessageDiskFreeSpaceIsLow), driveLetter));
            }
            catch (Exception ex)
            {
                // Any failure stops monitoring for good, until another recording restarts the
                // timer.
                Builder.CollectorPanel.timerDiskFreeSpaceMonitoring.Stop();
                CoordinatorLogging.LogError("CoordinatorCollector exception while updating the disk freespace value", ex);
            }
        }

        /// <summary>
        /// Refreshes the size of every open recording, so one tick updates all recordings running
        /// at that moment.
        /// </summary>
        private void UpdateLocalRecordingInProgressFileSize()
        {
            List<CollectorItemLocalRecording> localRecordingItems = GetLocalRecordingItemInProgress();
            if (localRecordingItems.Count == 0)
                return;

            foreach (CollectorItemLocalRecording localRecordingItem in localRecordingItems)
                UpdateLocalRecordingFileSize(localRecordingItem);
        }

        /// <summary>
        /// Takes the size from the current recordings folder plus the item's Filename, and 0 when
        /// that file does not exist.
        /// </summary>
        private void UpdateLocalRecordingFileSize(CollectorItemLocalRecording localRecordingItem)
        {
            string filepath = Path.Combine(Builder.CoordinatorSettings.User.FolderLocalRecordings, localRecordingItem.Filename);
            long fileSize = GetFileSize(filepath);
            localRecordingItem.FileSize = fileSize;
            // Replaces the item's tooltip with the formatted size. For example, 3145728 bytes
            // shows as "3.0 MB" plus the estimated label, in place of the stop-recording hint set
            // in AddLocalRecording.
            localRecordingItem.toolTip.SetToolTip(localRecordingItem, GetFormattedFileSize(fileSize));
        }

        /// <summary>
        /// Counts as in progress any local recording item whose IsComplete is false. The list
        /// follows panel order.
        /// </summary>
        private List<CollectorItemLocalRecording> GetLocalRecordingItemInProgress()
        {
            List<CollectorItemLocalRecording> localRecordingItems = new List<CollectorItemLocalRecording>();
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
            {
                CollectorItemLocalRecording localRecordingItem = item as CollectorItemLocalRecording;
                if (localRecordingItem == null || localRecordingItem.IsComplete)
                    continue;

                localRecordingItems.Add(localRecordingItem);
            }
            return localRecordingItems;
        }

        /// <summary>
        /// Returns 0 for a missing file without logging. Other failures, such as access errors, are
        /// logged and also return 0, so callers never see an exception.
        /// </summary>
        private long GetFileSize(string filepath)
        {
            try
            {
                if (!File.Exists(filepath))
                    return 0;

                FileInfo info = new FileInfo(filepath);
                return info.Length;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CoordinatorCollector.GetFileSize: Couldn't get size of file " + filepath, ex);
                return 0;
            }
        }

        
        /// <summary>
        /// Picks KB, MB or GB by binary thresholds, with zero, one and two decimals.
        /// </summary>
        public string GetFormattedFileSize(long byteCount)
        {
            double dblByteCount = (double)byteCount; 
            // Zero uses a separate localized label rather than the estimated-size format.
            if (dblByteCount == 0)
                return string.Format(CoordinatorText.GetText(TextId.SizeLabelKbs), 0);

            // Sizes are binary: 1048576 bytes is 1 MB and 1073741824 bytes is 1 GB. Example:
            // 1572864 bytes shows as "1.5 MB" followed by the estimated label.
            if (byteCount < 1048576) //<1 MB
                return string.Format("{0:#,0} KB {1}", dblByteCount / 1024, CoordinatorText.GetText(TextId.FileSizeEstimated));

            // Example: 1000000 bytes is under 1 MB, so it shows as 976.5625 KB rounded to "977
            // KB". 5368709120 bytes reaches the GB branch as "5.00 GB".
            if (byteCount < 1073741824) //<1 GB
                return string.Format("{0:#,0.0} MB {1}", dblByteCount / 1048576, CoordinatorText.GetText(TextId.FileSizeEstimated));

            return string.Format("{0:#,0.00} GB {1}", dblByteCount / 1073741824, CoordinatorText.GetText(TextId.FileSizeEstimated));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A configured export folder that no longer exists falls back to the Desktop for this
        /// session only. The setting itself changes only when the user browses.
        /// </summary>
        private void CollectorPanel_Load(object sender, EventArgs e)
        {
            string exportedItemsFolder = Builder.CoordinatorSettings.User.FolderExportedItems;
            if (!Directory.Exists(exportedItemsFolder))
                exportedItemsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            Builder.CollectorPanel.ExportFolder = exportedItemsFolder;
        }

        private FolderBrowserDialog _folderBrowserDialog;
        /// <summary>
        /// The dialog is created once and reused, so later opens keep its settings.
        /// </summary>
        private void BrowseDirectory()
        {
            Builder.CollectorPanel.errorProvider.Clear();

            if (_folderBrowserDialog == null)
            {
                _folderBrowserDialog = new FolderBrowserDialog();
                _folderBrowserDialog.ShowNewFolderButton = true;
                _folderBrowserDialog.Description = "Select the folder to export items to";
            }

            if (Directory.Exists(Builder.CollectorPanel.ExportFolder))
                _folderBrowserDialog.SelectedPath = Builder.CollectorPanel.ExportFolder;
            else
                _folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            
            // Shown modally over the main form. Any result other than Cancel is treated as a
            // chosen folder.
            DialogResult result = _folderBrowserDialog.ShowDialog(Builder.FormMain);
            if (result == DialogResult.Cancel) 
                return;

            // The chosen folder goes both to the panel and to the user settings, so it survives
            // restarts.
            Builder.CollectorPanel.ExportFolder = _folderBrowserDialog.SelectedPath;
            Builder.CoordinatorSettings.User.FolderExportedItems = Builder.CollectorPanel.ExportFolder;
            EnableActionButtons();
        }

        /// <summary>
        /// Runs the export steps in order: close single-connection views, make the folder, copy the
        /// player, export the items. An exception from the player copy aborts before any item is
        /// written and is reported below.
        /// </summary>
        private void StartExportTask(DateTime when, bool removeTaskOnCompleted)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Declining to close live or playback views cancels the whole export, snapshots
                // included.
                if (!CloseLiveAndPlaybackForSingleConnectionDevices())
                    return;

                // A folder creation failure is reported inside CreateExportFolder and does not
                // stop the steps that follow.
                CreateExportFolder();
                // The player is copied only when at least one selected item is video.
                if (IsStandalonePlayerExportRequired())
                    ExportStandalonePlayer();

                // Item-level failures are caught inside ExportCollectorItems, so only the earlier
                // steps reach the catch below.
                ExportCollectorItems(when, removeTaskOnCompleted);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Export error. {0}", ex.Message);
                Builder.FormMain.ShowStatusMessageError(msg);
                MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(msg));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Local recordings count as video here. The result drives both the player copy and the
        /// player's share of the size estimate.
        /// </summary>
        private bool IsStandalonePlayerExportRequired()
        {
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
            {
                if (item is CollectorItemLocalRecording || item is CollectorItemVideoClip)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true without prompting when no selected clip needs its device freed. A No answer
        /// returns false and cancels the export.
        /// </summary>
        private bool CloseLiveAndPlaybackForSingleConnectionDevices()
        {
            if (!AnyDevicesSupportOnlyOneConnection)
                return true;

            string msg = CoordinatorText.GetText(TextId.MessageCloseLivePlaybackForSingleConnectionDevices);
            string caption = CoordinatorText.GetText(TextId.CaptionAttention);

            if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;

            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
            {
                // Only plain video clips matter here. Local recordings are a subclass of the clip
                // type and must be excluded, because their export does not open a device
                // connection.
                if (item is CollectorItemLocalRecording || !(item is CollectorItemVideoClip))
                    continue;
                // This closes streams only when the device allows one playback connection or
                // fewer. The check below uses exactly 1, so a device reporting 0 is closed here
                // but does not trigger the prompt.
                if (item.Video.Camera.Device.Capabilities.MaxPlaybackConnectionsPerDevice > 1)
                    continue;

                // Looks up the open video for the clip's camera. Only a camera that currently has
                // an open video leads to closing.
                Video video = Builder.CoordinatorViewer.VideoGet(item.Video.Camera);
                if (video != null)
                {
                    // Closes all cameras of that device, not only the clip's camera, and then
                    // removes the video from the viewer.
                    Builder.CoordinatorViewer.CamerasClose(video.Camera.Device);
                    Builder.CoordinatorViewer.VideoRemove(video);
                }
            }
            return true;
        }

        /// <summary>
        /// True when a selected plain clip is on a device reporting exactly one playback connection
        /// and its camera has an open video. This decides whether the prompt appears.
        /// </summary>
        private bool AnyDevicesSupportOnlyOneConnection
        {
            get
            {
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                {
                    if (item is CollectorItemLocalRecording || !(item is CollectorItemVideoClip))
                        continue;
                    if (item.Video.Camera.Device.Capabilities.MaxPlaybackConnectionsPerDevice != 1)
                        continue;

                    Video video = Builder.CoordinatorViewer.VideoGet(item.Video.Camera);
                    if (video != null)
                        return true;
                }
                return false;
            }
        }

        private void CreateExportFolder()
        {
            string folderExport = Builder.CollectorPanel.ExportFolder;
            try
            {
                if (!Directory.Exists(folderExport))
                    Directory.CreateDirectory(folderExport);
            }
            catch
            {
                // A folder creation failure is only reported. Export continues and item writes
                // then fail on their own.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(CoordinatorText.GetText(TextId.MessageCouldntCreateFolder) + folderExport);
            }
        }


        /// <summary>
        /// Copies into the panel's current ExportFolder. Missing source files are skipped, and
        /// existing copies are kept.
        /// </summary>
        public void ExportStandalonePlayer()
        {
            string folderExport = Builder.CollectorPanel.ExportFolder;
            foreach (string filename in StandalonePlayerFiles)
                ExportStandalonePlayerFile(filename, folderExport);
        }

        private void ExportStandalonePlayerFile(string filename, string exportFolder)
        {
            string filepathSource = Path.Combine(Application.StartupPath, filename);
            if (!File.Exists(filepathSource))
                return;

            try
            {
                string filepathExport = Path.Combine(exportFolder, filename);

                // An existing player in the target folder is never overwritten, even if it is
                // older.
                if (!File.Exists(filepathExport))
                    File.Copy(filepathSource, filepathExport, true);
            }
            catch (IOException ex)
            {
                // IOException, which covers a target file in use, is caught before the general
                // case, so the user sees the in-use message rather than the generic failure text.
                throw new Exception(CoordinatorText.GetText(TextId.ExceptionStandalonePlayerIsInUse), ex);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.ExceptionStandalonePlayerExportFailed), filepathSource), ex);
            }
        }

        /// <summary>
        /// Items are exported one at a time in selection order. An exception stops the rest, but
        /// items exported before it stay on disk, and the failure shows only as a status error and
        /// a log entry.
        /// </summary>
        private void ExportCollectorItems(DateTime when, bool removeTaskOnCompleted)
        {
            try
            {
                string statusMessageDownloading = string.Empty;
                string exportedMediaType = string.Empty;
                string statusMessageExport = string.Empty;

                // Builds a comma-separated list of saved media types, such as snapshot and local
                // recording, for the status line. Clips are reported separately as downloading.
                if(SnapshotsSelected)
                {
                    if (!string.IsNullOrEmpty(exportedMediaType))
                        exportedMediaType += ", ";
                    exportedMediaType += CoordinatorText.GetText(TextId.FileTypeSnapshot);
                }

                if (LocalRecordingsSelected)
                {
                    if (!string.IsNullOrEmpty(exportedMediaType))
                        exportedMediaType += ", ";
                    exportedMediaType += CoordinatorText.GetText(TextId.FileTypeLocalRecording);
                }

                if(!string.IsNullOrEmpty(exportedMediaType))
                    statusMessageExport = string.Format(CoordinatorText.GetText(TextId.MessageSavingToDisk), exportedMediaType);

                // Each export uses the same scheduled time and removal flag from the dialog.
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                    ExportCollectorItem(item, when, removeTaskOnCompleted);

                // Video clips are queued as background tasks, so this status line says they are
                // downloading rather than already saved.
                if (VideoClipsSelected)
                    statusMessageDownloading = CoordinatorText.GetText(TextId.MessageDownloadingVideoClipBehindTheScenes);

                // The two parts are joined with two spaces. When neither applies, the status line
                // is effectively blank.
                Builder.FormMain.ShowStatusMessage(string.Format("{0}  {1} ", statusMessageExport, statusMessageDownloading));
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                string msg = string.Format("Couldn't export video. {0}", ex.Message);
                Builder.FormMain.ShowStatusMessageError(msg);
                CoordinatorLogging.LogError("Couldn't save video export task", ex);
            }
        }

        private void ExportCollectorItem(CollectorItem item, DateTime when, bool removeTaskOnCompleted)
        {
            if (item is CollectorItemLocalRecording)
                ExportLocalRecording(item as CollectorItemLocalRecording);
            else if (item is CollectorItemSnapshot)
                ExportSnapshot(item as CollectorItemSnapshot);
            else if (item is CollectorItemVideoClip)
                ExportVideoClip(item as CollectorItemVideoClip, when, removeTaskOnCompleted);
        }

        /// <summary>
        /// In-progress recordings and recordings whose source file is missing are skipped silently,
        /// with no audit entry.
        /// </summary>
        private void ExportLocalRecording(CollectorItemLocalRecording item)
        {
            if (!item.IsComplete)
                return;

            string filepathSource = Path.Combine(Builder.CoordinatorSettings.User.FolderLocalRecordings, item.Filename);
            if (!File.Exists(filepathSource))
                return;

            // Local recordings are exported under the title-based name with no counter, so an
            // existing file with that name is left to LocalRecordingExport to handle.
            string filepathExport = Path.Combine(Builder.CollectorPanel.ExportFolder, GetFilenameWithExtension(item));
            Builder.CoordinatorHal.LocalRecordingExport(item.Video, filepathSource, filepathExport);

            // The audit text records the start and end times with their default string form.
            string description = string.Format("{0}. {1}: {2} {3} {4} {5}",
                                CoordinatorText.GetText(TextId.AuditEventVideoExported),
                                CoordinatorText.GetText(TextId.LocalRecording),
                                CoordinatorText.GetText(TextId.DropDownMenu_Column_StartTime),
                                item.StartTime,
                                CoordinatorText.GetText(TextId.SummaryClipEndTime),
                                item.EndTime);

            // With an XML data store, the audit entry goes through the offline path.
            if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.XML)
                Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.VideoExported, item.Video.Camera.Title, description);
            else
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.VideoExported, item.Video.Camera.Title, description);
        }

        /// <summary>
        /// Writes the snapshot's full-size picture, not the thumbnail, under a title-based name.
        /// </summary>
        private void ExportSnapshot(CollectorItemSnapshot item)
        {
            Image pictureSnapshot = item.Picture;
            string filepathExport = Path.Combine(Builder.CollectorPanel.ExportFolder, GetFilenameWithExtension(item));
            int fileCopyNumber = 0;
            // Existing snapshot files are not overwritten. A counter is appended instead. Example:
            // "t.jpg" exists, so "t (1).jpg" is used, then "t (2).jpg", and so on.
            while (File.Exists(filepathExport))
            {
                fileCopyNumber++;
                filepathExport = Path.Combine(Builder.CollectorPanel.ExportFolder, GetFilenameWithExtension(item, fileCopyNumber));
            }
            // The file name has already been made unique by the loop above, so no existing file is
            // replaced.
            pictureSnapshot.Save(filepathExport);
        }

        /// <summary>
        /// Queues a background download instead of writing the file now, so the clip appears in the
        /// export folder only when the task finishes.
        /// </summary>
        private void ExportVideoClip(CollectorItemVideoClip item, DateTime taskStartTime, bool removeTaskOnCompleted)
        {
            ScheduledTaskVideoExport task = new ScheduledTaskVideoExport();
            task.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
            task.MachineName = Environment.MachineName;
            task.Type = ScheduledTaskTypeEnum.VideoExport;
            // The scheduled time comes from the export dialog. The clip range comes from the item,
            // set just below.
            task.ScheduledTime = taskStartTime;
            task.Status = ScheduledTaskStatusEnum.DownloadingVideo;
            task.StatusMessage = CoordinatorText.GetText(TextId.ScheduledTask_StatusText_DownloadingVideo);
            task.RemoveTaskWhenCompleted = removeTaskOnCompleted;
            task.CanCancelWhileInProgress = true;

            // The dewarp mount type comes from the viewer's current camera setting, but the rest
            // of the task copies item.DewarpMountingType. Both values are passed to the task.
            if (Builder.CoordinatorViewer.IsDewarpEnabled(item.Video.Camera))
            {
                VideoView newVideo = new VideoView(item.Video.Camera);
                newVideo.MountType = Builder.CoordinatorViewer.MountTypeGet(item.Video.Camera);
                if (item.IsDewarpedStream)
                {
                    newVideo.IsDewarpStream = true;
                    newVideo.DisplayType = item.DewarpDisplayType;
                    newVideo.Position = item.DewarpPosition;
                }
                task.Video = newVideo;
            }
            else
            {
                // Non-dewarp cameras reuse the item's Video object directly as the task video.
                task.Video = item.Video;
            }

            task.StartDateTime = item.StartTime;
            task.EndDateTime = item.EndTime;
            task.StreamNumber = 0;
            // Unlike snapshots, no counter is added here, so two clips with the same title get the
            // same output path.
            task.OutputFilepath = Path.Combine(Builder.CollectorPanel.ExportFolder, GetFilenameWithExtension(item));
            task.ExportProgress = 0;
            task.SourceName = string.Empty;
            task.IsAlternateStream = item.Video.IsAlternateStream;
            // The estimate is the value captured when the clip was added, or the stored ByteCount
            // for reloaded clips.
            task.EstimatedBytes = item.FileSize;
            task.SourceFps = 0;
            task.IsDewarpedStream = item.IsDewarpedStream;
            task.DewarpMountingType = item.DewarpMountingType;
            task.DewarpDisplayType = item.DewarpDisplayType;
            task.DewarpPosition = item.DewarpPosition;
            task.Bookmarks = item.Bookmarks;

            Builder.CoordinatorTasks.AddTask(task);
        }

        /// <summary>
        /// A No answer keeps both the item and the recording. Any other answer stops the recording
        /// and removes the item.
        /// </summary>
        private void collectorItem_Close(CollectorItem collectorItem)
        {
            if (IsLocalRecordingInProgress(collectorItem))
            {
                DialogResult result = MessageBox.Show(CoordinatorText.GetText(TextId.MessageLocalRecordingIsInProgress),
                    CoordinatorText.GetText(TextId.CaptionAttention), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return;

                // The recording is stopped before the item is removed, so the stop path can still
                // find the item by its video.
                Builder.CoordinatorController.LocalRecordingStop(collectorItem.Video);
            }

            // RemoveItem already recalculates the total. The call after it repeats that with the
            // same result.
            RemoveItem(collectorItem);
            CalculateEstimatedExportFileSize();

            // Removing the last item wipes every file in the collector folder, including the index
            // and all thumbnails.
            if (Builder.CollectorPanel.CollectorItems.Count == 0)
                DeleteAllCollectorFiles();

            EnableActionButtons();
        }

        /// <summary>
        /// Selection changes refresh the size label and the Export button together.
        /// </summary>
        private void collectorItem_CheckedChanged(CollectorItem collectorItem)
        {
            CalculateEstimatedExportFileSize();
            EnableActionButtons();
        }

        /// <summary>
        /// The email attachment is always a PNG in the temp folder, built from the full picture.
        /// </summary>
        private void collectorItemSnapshot_EmailImage(CollectorItemSnapshot collectorItem, Image image)
        {
            // The temp attachment is named after the title, and it is overwritten if it already
            // exists. Invalid filename characters in the title are replaced with '_'.
            string attachmentName = collectorItem.Title;
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
                attachmentName = attachmentName.Replace(invalidChar, '_');
            string filepath = Path.Combine(Path.GetTempPath(), attachmentName);
            filepath = Path.ChangeExtension(filepath, "png");

            CreateSnapshotFile(filepath, collectorItem.Picture);
            
            Mapi mapi = new Mapi();
            mapi.AddAttachment(filepath);

            string subject = string.Format(CoordinatorText.GetText(TextId.EmailSubject), collectorItem.Title);
            string body = CoordinatorText.GetText(TextId.EmailBody);
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.EmailStatusMessageInProgress));
            // A non-zero result is a MAPI failure code. It is shown to the user via GetLastError.
            int error = mapi.SendMailPopup(subject, body);
            if (error != 0)
                Builder.FormMain.ShowStatusMessage(string.Format(CoordinatorText.GetText(TextId.EmailStatusMessageFailed), mapi.GetLastError()));
            else
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.EmailStatusMessageOK));
        }

        private void CreateSnapshotFile(string filepath, Image snapshotImage)
        {
            snapshotImage.Save(filepath);
        }

        /// <summary>
        /// Preview only. The dialog shows the document but does not print it.
        /// </summary>
        private void collectorItemSnapshot_PrintPreviewImage(CollectorItemSnapshot collectorItem, Image image)
        {
            try
            {
                PrintPreviewDialog dialog = new PrintPreviewDialog();
                PrintDocument document; 
                // A document saved in Tag from a cancelled print dialog is reused, so page
                // settings chosen there carry over to the preview.
                if (collectorItem.Tag == null)
                {
                    document = new PrintDocument();
                    document.DefaultPageSettings.Landscape = true;

                    document.PrintPage += delegate(object sender, PrintPageEventArgs arg) 
                    {
                        float width = collectorItem.Picture.Width;
                        float height = collectorItem.Picture.Height;
                        // Images wider than the page are stretched to the full page bounds with no
                        // aspect ratio kept. Narrower images print at their pixel size.
                        if(width > arg.PageSettings.Bounds.Width)
                        {
                            width = arg.PageSettings.Bounds.Width;
                            height = arg.PageSettings.Bounds.Height;
                        }
                        arg.Graphics.DrawImage(collectorItem.Picture, 0, 0, width, height);
                    };
                }
                else
                {
                    document = collectorItem.Tag as PrintDocument;
                }
                dialog.Document = document;
                dialog.ShowDialog(Builder.FormMain);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Couldn't print preview snapshot");
            }
        }

        /// <summary>
        /// OK prints at once. Cancel keeps the configured document in Tag, so both print and
        /// preview reuse it and its page settings next time.
        /// </summary>
        private void collectorItemSnapshot_PrintImage(CollectorItemSnapshot collectorItem, Image image)
        {
            try
            {
                PrintDialog dialog = new PrintDialog();
                PrintDocument document;
                if (collectorItem.Tag == null)
                {
                    document = new PrintDocument();
                    document.DefaultPageSettings.Landscape = true;
                    document.PrintPage += delegate(object sender, PrintPageEventArgs arg)
                    {
                        float width = collectorItem.Picture.Width;
                        float height = collectorItem.Picture.Height;
                        if (width > arg.PageSettings.Bounds.Width)
                        {
                            width = arg.PageSettings.Bounds.Width;
                            height = arg.PageSettings.Bounds.Height;
                        }
                        arg.Graphics.DrawImage(collectorItem.Picture, 0, 0, width, height);
                    };
                }
                else
                {
                    document = collectorItem.Tag as PrintDocument;
                }
                dialog.Document = document;
                DialogResult result = dialog.ShowDialog(Builder.FormMain);
                // Only OK and Cancel are handled. Any other dialog result does nothing.
                if (result == DialogResult.OK)
                    document.Print();
                else if (result == DialogResult.Cancel)
                {
                    // Copies the printer's default page settings into the document before storing
                    // it in Tag for reuse.
                    dialog.Document.DefaultPageSettings = document.PrinterSettings.DefaultPageSettings;
                    collectorItem.Tag = dialog.Document;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Couldn't print snapshot");
            }
        }

        /// <summary>
        /// Gets a CollectorItemLocalRecording that matches the given video. If cannot find any matches then returns null;
        /// </summary>
        private CollectorItemLocalRecording GetCollectorItemLocalRecording(Video video)
        {
            // Matches by Video reference, not by camera id, and returns the first open recording
            // found for that video.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
            {
                CollectorItemLocalRecording localRecordingItem = item as CollectorItemLocalRecording;
                if (localRecordingItem == null || localRecordingItem.Video != video || localRecordingItem.IsComplete)
                    continue;

                return localRecordingItem;
            }
            return null;
        }

        /// <summary>
        /// The player files count only when the selection contains video. Example: two selected
        /// items of 1048576 bytes each with no video selected total 2097152 bytes, shown as "2.0
        /// MB".
        /// </summary>
        public void CalculateEstimatedExportFileSize()
        {
            // Each recalculation blanks the status bar message, so any status set before an add,
            // removal or selection change is cleared.
            Builder.StatusBar.Message = "";
            long totalSize = 0;

            // The standalone player size counts toward the total whenever video is selected.
            // Missing player files count as 0.
            if (IsStandalonePlayerExportRequired())
                totalSize = GetSizeOf(PlayerExePath) + GetSizeOf(PlayerDllsPath);

            // In-progress recordings can be in the selection, so their latest polled sizes count
            // toward the total too.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                totalSize += item.FileSize;

            Builder.CollectorPanel.labelTotalSizeValue.Text = GetFormattedFileSize(totalSize);

            EnableActionButtons();
        }

        /// <summary>
        /// Unlike GetFileSize, this has no try block, so an exception from FileInfo reaches the
        /// caller.
        /// </summary>
        private long GetSizeOf(string filepath)
        {
            if (!File.Exists(filepath))
                return 0;
            FileInfo info = new FileInfo(filepath);
            return info.Length;

        }

        /// <summary>
        /// Export and the total label need at least one selected item and no selected in-progress
        /// recording. Select All and Delete All need only some item in the panel.
        /// </summary>
        private void EnableActionButtons()
        {
            bool isExportButtonEnabled = true;

            if (!AreItemsAvailableForExport)
                isExportButtonEnabled = false;

            Builder.CollectorPanel.labelTotalSizeValue.Visible = isExportButtonEnabled;
            Builder.CollectorPanel.labelTotalSize.Visible = isExportButtonEnabled;
            Builder.CollectorPanel.buttonExport.Enabled = isExportButtonEnabled;
            // These two buttons depend on the item count alone, not on the selection.
            Builder.CollectorPanel.buttonDeleteAll.Enabled = (Builder.CollectorPanel.CollectorItems.Count > 0);
            Builder.CollectorPanel.buttonSelectAll.Enabled = (Builder.CollectorPanel.CollectorItems.Count > 0);

            // The bottom panel color signals whether Export is available: dark gray when enabled,
            // and otherwise the theme's navigator background or black.
            if (isExportButtonEnabled)
                Builder.CollectorPanel.panelBottom.BackColor = Builder.TruNavDarkGray;
            else
            {
                if (Builder.CoordinatorTheme.HasTheme)
                    Builder.CollectorPanel.panelBottom.BackColor = Builder.CoordinatorTheme.Theme.NavigatorBackgroundColor.Color;
                else
                    Builder.CollectorPanel.panelBottom.BackColor = Color.Black;
            }
        }

        private bool AreItemsAvailableForExport
        {
            get
            {
                int selectedItemCount = 0;
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                {
                    // One selected in-progress recording disables export for the whole selection.
                    if (item is CollectorItemLocalRecording && (item as CollectorItemLocalRecording).IsComplete == false)
                        return false;

                    selectedItemCount++;
                }
                return (selectedItemCount > 0);
            }
        }

        /// <summary>
        /// Tells the status line whether any background download was queued.
        /// </summary>
        private bool VideoClipsSelected
        {
            get
            {
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                {
                    // Local recordings are subclasses of the clip type, so they are excluded when
                    // checking for clips that need a background download.
                    if (item is CollectorItemLocalRecording || !(item is CollectorItemVideoClip))
                        continue;

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any local recording, complete or not, counts here. Incomplete ones are skipped later
        /// during export.
        /// </summary>
        private bool LocalRecordingsSelected
        {
            get
            {
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                    if (item is CollectorItemLocalRecording)
                        return true;
                return false;
            }
        }

        private bool SnapshotsSelected
        {
            get
            {
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                    if (item is CollectorItemSnapshot)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Recalculates once after the loop instead of once for each item.
        /// </summary>
        private void LabelSelectAll_Click(object sender, EventArgs e)
        {
            if (Builder.CollectorPanel.CollectorItems.Count == 0)
                return;

            // Select All acts as a toggle driven by the first item only. If the first item is
            // selected, every eligible item is cleared, even when others were unselected.
            bool isAnyItemsSelected = Builder.CollectorPanel.CollectorItems[0].IsSelected;
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
            {
                // In-progress local recordings are never selected here. AreItemsAvailableForExport
                // returns false as soon as one is selected, so selecting one would disable Export.
                if (item is CollectorItemLocalRecording && (item as CollectorItemLocalRecording).IsComplete == false)
                    continue;
                item.IsSelected = !isAnyItemsSelected;
            }
            CalculateEstimatedExportFileSize();
        }

        /// <summary>
        /// True when any panel item, selected or not, is a local recording still in progress.
        /// </summary>
        private bool IsAnyLocalRecordingInProgress
        {
            get
            {
                foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
                {
                    if (IsLocalRecordingInProgress(item))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any non-recording item, including a null one, returns false.
        /// </summary>
        private bool IsLocalRecordingInProgress(CollectorItem item)
        {
            CollectorItemLocalRecording localRecording = item as CollectorItemLocalRecording;
            if (localRecording == null)
                return false;

            return !localRecording.IsComplete;
        }

        private bool IsVideoForItemInLocalRecording(CollectorItem item)
        {
            VideoPlayer player = Builder.CoordinatorViewer.VideoPlayerGet(item.Video);
            foreach (VideoPlayer videoPlayer in Builder.CoordinatorViewer.VideoPlayers)
            {
                if (videoPlayer != player)
                    continue;
                if (player.StatusBar.IsRecordingLocally)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes every item after up to two confirmations, then empties the collector folder.
        /// </summary>
        private void LabelCloseAll_Click(object sender, EventArgs e)
        {
            string msg = CoordinatorText.GetText(TextId.MessageCloseAllPicturesAndVideos);
            string msgCaption = CoordinatorText.GetText(TextId.CaptionConfirm);

            DialogResult result = MessageBox.Show(msg, msgCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return;

            // Recordings are stopped before removal so their items still exist while the stop
            // runs.
            if (IsAnyLocalRecordingInProgress)
            {
                msg = CoordinatorText.GetText(TextId.MessageLocalRecordingIsInProgress);
                msgCaption = CoordinatorText.GetText(TextId.CaptionAttention);
                result = MessageBox.Show(msg, msgCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                    return;

                List<CollectorItemLocalRecording> localRecordingItems = GetLocalRecordingItemInProgress();
                // Can be empty if recordings finished between the prompts. In that case nothing is
                // removed.
                if (localRecordingItems.Count == 0)
                    return;

                foreach(CollectorItemLocalRecording item in localRecordingItems)
                    Builder.CoordinatorController.LocalRecordingStop(item.Video);
            }

            // This loop iterates over ToArray(), like RemoveItems(), so the panel's list can
            // change during removal.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems.ToArray())
                RemoveItem(item);

            // After the loop the panel is empty, so this zeroes the total before the files are
            // deleted.
            CalculateEstimatedExportFileSize();
            DeleteAllCollectorFiles();
            EnableActionButtons();
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            DoExport();
        }

        private void DoExport()
        {
            // The default range is one to two hours ago. Only the scheduled time and removal flag
            // are used here; each item supplies its own range.
            FormExportVideo formExportVideo = new FormExportVideo(DateTime.Now.AddHours(-2), DateTime.Now.AddHours(-1));
            formExportVideo.ShowCameraSelection = false;
            DialogResult result = formExportVideo.ShowDialog();
            if (result != DialogResult.OK)
                return;

            StartExportTask(formExportVideo.ScheduledDateTime, formExportVideo.RemoveTaskOnCompleted);
        }

        /// <summary>
        /// Checks run in order: video present, not local playback, permission, device known, device
        /// connected. Each failure shows its own message and stops.
        /// </summary>
        private void collectorItem_ItemDoubleClick(CollectorItem item)
        {
            if (item.Video == null)
                return;
            // Items opened from local file playback cannot be replayed from the device.
            if (item.Video.IsLocalFilePlayback)
                return; 
            if (!UserHasWatchPlaybackVideoPermissionOnCamera(item.Video.Camera))
            {
                string msg = CoordinatorText.GetText(TextId.MessagePlaybackPermissionsRequired);
                string caption = CoordinatorText.GetText(TextId.CaptionPermissionsRequired);
                MessageBox.Show(msg, caption);
                return;
            }

            // The device is fetched again from the data store by id, so its connection state is
            // the current one rather than the state stored with the item.
            Device device = Builder.CoordinatorDataStore.GetDevice(item.Video.Camera.Device.Id);
            // GetDevice returns null for a removed device, which is reported as unable to play.
            if (device == null)
            {
                string msg = string.Format(CoordinatorText.GetText(TextId.MessageUnableToPlay), item.Video.Camera.Device.Title);
                CoordinatorLogging.LogInfo(msg);
                Builder.FormMain.ShowStatusMessageError(msg);
                return;
            }
            if (!device.IsConnected)
            {
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.MessageCannotPlayVideo), device.Title), 
                    CoordinatorText.GetText(TextId.MessageDeviceNotConnectedCaption), 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The viewer moves to the next free tab before the type-specific playback starts.
            Builder.CoordinatorViewer.SwitchToNextAvailableTab();

            if (item is CollectorItemSnapshot)
                PlaySnapshot(item as CollectorItemSnapshot);
            else if (item is CollectorItemLocalRecording)
            {
                if (!(item as CollectorItemLocalRecording).IsComplete)
                {
                    MessageBox.Show(CoordinatorText.GetText(TextId.MessageCantPlayLocalRecordingUntilComplete),
                        CoordinatorText.GetText(TextId.CaptionAttention));
                    return;
                }
                PlayLocalRecording(item as CollectorItemLocalRecording);
            }
            else if (item is CollectorItemVideoClip)
                PlayCollectorItemVideoClip(item as CollectorItemVideoClip);
        }

        /// <summary>
        /// A blank title gets one message and is reverted. Any other invalid title gets a different
        /// message.
        /// </summary>
        private void collectorItem_ItemInvalidName(CollectorItem item)
        {
            // Snapshots without a camera are skipped, because the message needs the device title.
            if (item.Video == null)
                return;

            string caption = CoordinatorText.GetText(TextId.CaptionInvalidFilename);
            string message = string.Empty;
            if (string.IsNullOrEmpty(item.textBoxTitle.Text.Trim()))
            {
                message = string.Format(CoordinatorText.GetText(TextId.MessageCollectorItemChangeNameBlankTitle), item.Video.Camera.Device.Title);
                CoordinatorLogging.LogInfo(message);
                Builder.FormMain.ShowStatusMessageError(message);
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // A blank title is reverted to the last valid title. A title with invalid
                // characters is left in the box for the user to correct.
                item.textBoxTitle.Text = item.Title;
            }
            else
            {
                message = string.Format(CoordinatorText.GetText(TextId.MessageCollectorItemChangeNameInvalidTitle), item.Video.Camera.Device.Title);
                CoordinatorLogging.LogInfo(message);
                Builder.FormMain.ShowStatusMessageError(message);
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Item title changes are written straight into the saved index through
        /// UpdateCollectorItem. Failures are logged and reported, and never reach the item.
        /// </summary>
        private void collectorItem_ItemNameChanged(CollectorItem item)
        {
            try
            {
                // Renames of camera-less snapshots are not persisted until the next full Save.
                if (item.Video == null)
                    return;

                UpdateCollectorItem(item);
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.MessageCollectorItemChanged));
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.MessageCollectorItemChangeFailed));
            }
        }

        /// <summary>
        /// Deletes every top-level file in the collector folder, whatever its type. The first
        /// failure silently stops the remaining deletions.
        /// </summary>
        private void DeleteAllCollectorFiles()
        {
            try
            {
                string[] files = Directory.GetFiles(UserCollectorFolder);
                foreach (string file in files)
                    File.Delete(file);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Checks that the device still exists and that the camera can be found before playing.
        /// </summary>
        private void PlaySnapshot(CollectorItemSnapshot item)
        {
            if (Builder.CoordinatorDataStore.GetDevice(item.Video.Camera.Device.Id) == null)
            {
                string msg = string.Format(CoordinatorText.GetText(TextId.MessageUnableToPlay), item.Video.Camera.Device.Title);
                CoordinatorLogging.LogInfo(msg);
                Builder.FormMain.ShowStatusMessageError(msg);
                return;
            }

            if (FindCameraForVideo(item.Video) == null)
                return;

            // A snapshot plays as a zero-length selection at its timestamp.
            PlaybackPlay(item.Video, item.Timestamp, item.Timestamp);
        }

        /// <summary>
        /// Plays the file from the local recordings folder, not from the device.
        /// </summary>
        private void PlayLocalRecording(CollectorItemLocalRecording item)
        {
            Builder.CoordinatorViewer.SwitchToNextAvailableTab();
            string filepath = Path.Combine(Builder.CoordinatorSettings.User.FolderLocalRecordings, item.Filename);
            Builder.CoordinatorNavigator.PlaybackLocalFile(filepath);
        }

        /// <summary>
        /// Opens playback for the clip range, then replaces the timeline bookmarks with the clip's
        /// own.
        /// </summary>
        private void PlayCollectorItemVideoClip(CollectorItemVideoClip item)
        {
            if (Builder.CoordinatorDataStore.GetDevice(item.Video.Camera.Device.Id) == null)
            {
                string msg = string.Format(CoordinatorText.GetText(TextId.MessageUnableToPlay), item.Video.Camera.Device.Title);
                CoordinatorLogging.LogInfo(msg);
                Builder.FormMain.ShowStatusMessageError(msg);
                return;
            }

            Builder.CoordinatorViewer.SwitchToNextAvailableTab();
            PlaybackPlay(item.Video, item.StartTime, item.EndTime);

            // Bookmarks are cleared first so those from a previously played clip do not stay on
            // the timeline.
            Builder.CoordinatorController.TimelineBookmarksClear();
            if (item.Bookmarks == null || item.Bookmarks.Count == 0)
            {
                Builder.CoordinatorController.TimelineBookmarksUpdate();
                return;
            }
            Builder.CoordinatorController.TimelineBookmarkAdd(item.Video.Camera, item.Bookmarks, true);
        }

        /// <summary>
        /// Uses a camera found in the device's current lists, not the item's stored Camera object.
        /// </summary>
        private void PlaybackPlay(Video video, DateTime startTime, DateTime endTime)
        {
            Camera camera = FindCameraForVideo(video);
            if (camera == null)
                return;
            // Virtual streams are not opened for playback.
            if(video.Camera.IsVirtualStream)
                return;
            if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
            {
                System.Windows.Forms.MessageBox.Show(CoordinatorText.GetText(TextId.MessageMemoryLimittedToSinglePlaybackVideo));
                return;
            }

            // The timeline is centered on the start time before playback opens, and again after
            // the selection is set.
            Builder.CoordinatorController.TimelineCenter = startTime;
            // The parameter is replaced by the newly opened playback video, so the settings below
            // apply to that video and not to the item's.
            video = Builder.CoordinatorViewer.VideoOpenPlayback(camera, startTime);
            if (video == null)
                return;

            video.IsAudioInputEnabled = Builder.CoordinatorSettings.Machine.AudioInputEnabled;
            Builder.CoordinatorHal.AudioInputEnable(video, video.IsAudioInputEnabled);
            Builder.CoordinatorController.SetTimelineSelection(startTime, endTime);
            Builder.CoordinatorController.CenterTimelineWithTime(startTime);
            Builder.CoordinatorPtz.UpdateControls();
        }

        /// <summary>
        /// Returns null when the camera is found in none of the three places, and callers then skip
        /// playback silently.
        /// </summary>
        private Camera FindCameraForVideo(Video video)
        {
            // Cameras are matched by Id first, then by encoders on multi-channel devices, and
            // finally by Slot inside panoramic cameras.
            Camera camera = video.Camera.Device.Cameras.Find(c => c.Id == video.Camera.Id);
            if (camera != null)
                return camera;

            //Look in multi-channel device for a match
            foreach (FenvoBex.Hal.Encoder encoder in video.Camera.Device.Encoders)
            {
                if (encoder == null || encoder.Cameras == null || encoder.Cameras.Count == 0)
                    continue;

                camera = encoder.Cameras.Find(c => c.Id == video.Camera.Id);
                if (camera != null)
                    return camera;
            }

            // in case Panoramic Camera is playback from local.
            foreach (CameraPanoramic panoramicCamera in video.Camera.Device.PanoramicCameras)
            {
                camera = panoramicCamera.Cameras.Find(c => c.Slot == video.Camera.Slot);
                if (camera != null)
                    return camera;
            }

            return null;
        }

        /// <summary>
        /// Permission is checked per camera id for watching playback video only.
        /// </summary>
        private bool UserHasWatchPlaybackVideoPermissionOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                                            DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlaybackVideo);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Removes every item but neither deletes files nor saves the index.
        /// </summary>
        public void RemoveItems()
        {
            // ToArray takes a copy because RemoveItem changes the panel's collection.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems.ToArray())
                RemoveItem(item);
        }

        /// <summary>
        /// Removes all collector items from the collector that are devices device.
        /// </summary>
        public void RemoveItems(Device device)
        {
            // Items without a Video, such as camera-less snapshots, are never removed by device.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems.ToArray())
            {
                if (item.Video == null)
                    continue;
                if (item.Video.Camera.Device.Id == device.Id)
                    RemoveItem(item);
            }
            // Only the device overload recalculates here. RemoveItem already recalculates on every
            // removal anyway.
            CalculateEstimatedExportFileSize();
        }

        /// <summary>
        /// Removes all collector items from the collector that are camera camera.
        /// </summary>
        public void RemoveItems(Camera camera)
        {
            // Matches by camera id. Like the device overload, it skips items without a Video, and
            // it relies on RemoveItem for the recalculation.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems.ToArray())
            {
                if (item.Video == null)
                    continue;
                if (item.Video.Camera.Id == camera.Id)
                    RemoveItem(item);
            }
        }

        /// <summary>
        /// The single entry point for putting items into the panel, used by both new captures and
        /// loaded items.
        /// </summary>
        private void AddItem(CollectorItem item)
        {
            item.Close += collectorItem_Close;
            item.CheckedChanged += collectorItem_CheckedChanged;
            item.ItemDoubleClick += collectorItem_ItemDoubleClick;
            item.ItemInvalidName += collectorItem_ItemInvalidName;
            item.ItemNameChanged += collectorItem_ItemNameChanged;
            item.ExportItem += Item_ExportItem;
            Builder.CollectorPanel.AddCollectorItem(item);
            // Every add recalculates the total, so loading N items recalculates N times.
            CalculateEstimatedExportFileSize();
        }

        /// <summary>
        /// A null item is ignored. Removal does not touch the item's files or the saved index.
        /// </summary>
        public void RemoveItem(CollectorItem item)
        {
            if (item == null)
                return;

            Builder.CollectorPanel.RemoveCollectorItem(item);
            CalculateEstimatedExportFileSize();
        }

        #endregion

    }

}
