/*
 * Handles the map side of the coordinator navigator: renaming and moving map folders and maps,
 * adding a map from an image file, deleting maps, and removing markers from every stored map when
 * a camera, device, access control panel, website or sub map goes away. The cleanup methods share
 * one pattern. Each map is loaded into the shared _tempMapControl field, matching markers are
 * deleted from a snapshot of its marker list, and the map is saved back to the data store.
 * MapUpdateViewer then reloads any open viewer tile that shows the same map. The file also mirrors
 * viewer selection into the tree and pushes digital output trigger states into markers on open
 * maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using Encoder = FenvoBex.Hal.Encoder;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Map Node Events

        /// <summary>
        /// NodeTextEdited validates the new name against a limit of 50 characters and may return
        /// the old name or a truncated one. If the result matches the previous title ignoring case,
        /// nothing is written to the store. A case-only change such as "Lobby" to "lobby" is kept
        /// on the object and returned, but not saved.
        /// </summary>
        public string Navigator_MapFolderTitleEdited(TreeNode node, MapFolder mapFolder, string newName)
        {
            string previous = mapFolder.Title;
            mapFolder.Title = this.NodeTextEdited(node, mapFolder.Title, newName, 50);

            if (previous.Equals(mapFolder.Title, StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return mapFolder.Title;
            }

            try
            {
                Builder.CoordinatorDataStore.MapFolderUpdate(mapFolder);
                return mapFolder.Title;
            }
            catch (DuplicateTitleException)
            {
                // Restores the previous title so the in-memory folder matches what the store still
                // holds after it rejected the duplicate.
                mapFolder.Title = previous;

                string caption = CoordinatorText.GetText(TextId.CoordinatorFailure);
                MessageBox.Show(CoordinatorText.GetText(TextId.MapFolderWithSameTitleExistAlready), caption);

                return mapFolder.Title;
            }
        }

        /// <summary>
        /// Persists the folder as it stands when the move event fires, with no title or permission
        /// checks.
        /// </summary>
        public void Navigator_MapFolderMoved(TreeNode node, MapFolder mapFolder)
        {
            Builder.CoordinatorDataStore.MapFolderUpdate(mapFolder);
        }

        public void MapUpdate(Map map)
        {
            _navigator.MapUpdate(map);
        }

        /// <summary>
        /// The steps run in this order: close the map in the viewer, strip sub map markers pointing
        /// at it from other maps, delete it from the store, remove its tree node, then write the
        /// audit entry using its title.
        /// </summary>
        public void MapDelete(Map map)
        {
            Builder.CoordinatorViewer.MapClose(map);

            // Delete this map in sub maps
            MapDeleteSubMap(map);

            // The map should be deleted from the data store before the navigator node gets deleted.
            Builder.CoordinatorDataStore.MapDelete(map);

            _navigator.MapDelete(map);

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Event, map.Title, 
                string.Format("Map {0} deleted.", map.Title));
        }

        /// <summary>
        /// Scans only maps whose ContainsCamera reports this camera. Door markers are kept but lose
        /// the camera link, while camera markers and alarm output markers for the camera are
        /// deleted.
        /// </summary>
        public void MapDeleteCamera(Camera camera)
        {
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                // only consider maps that contain this camera
                if (map.ContainsCamera(camera.Id) == false) continue;

                _tempMapControl = new MapControl();

                _tempMapControl.Map = map;

                // Enumerates a copy of the markers so that deleting entries does not alter the
                // sequence being walked.
                foreach (Marker marker in _tempMapControl.Markers.ToArray())
                {
                    if (marker is MarkerDoor)
                    {
                        MarkerDoor markerDoor = marker as MarkerDoor;
                        if (markerDoor.LinkedCameras.Contains(camera.Id))
                        {
                            markerDoor.LinkedCameras.Remove(camera.Id);
                        }
                    }
                    else if (marker is MarkerCamera)
                    {
                        // delete camera and all its sub markers if the camera is deleted
                        if ((marker as MarkerCamera).CameraId == camera.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                        }
                    }
                    else if (marker is MarkerAlarmOutput)
                    {
                        if ((marker as MarkerAlarmOutput).CameraId == camera.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                        }
                    }
                }
                
                // Unlike the panel, website and sub map cleanups, this saves and refreshes every
                // map that contains the camera, even if no marker changed.
                Builder.CoordinatorDataStore.MapUpdate(_tempMapControl.Map);

                // update this map control in the viewer
                MapUpdateViewer(_tempMapControl);
            }
        }

        /// <summary>
        /// Cleans up the device's own cameras first. It then recurses into each encoder and
        /// panoramic camera as a Device, so their cameras and digital output markers are removed
        /// too. Last, it removes the device's own digital output markers.
        /// </summary>
        public void MapDeleteDevice(Device device)
        {
            foreach (Camera camera in device.Cameras)
            {
                MapDeleteCamera(camera);
            }

            foreach (Encoder encoder in device.Encoders)
            {
                MapDeleteDevice(encoder);
            }

            foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                MapDeleteDevice(cameraPanoramic);
            }

            MapDeleteDeviceDigitalOutputs(device);
        }

        /// <summary>
        /// Limited to maps whose ContainsDevice reports the device. Only MarkerDeviceDigitalOutput
        /// markers with a matching DeviceId are deleted, and each matching map is saved whether or
        /// not anything was removed.
        /// </summary>
        public void MapDeleteDeviceDigitalOutputs(Device device)
        {
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                // only consider maps that contain this device
                if (map.ContainsDevice(device.Id) == false) continue;

                _tempMapControl = new MapControl();

                _tempMapControl.Map = map;

                foreach (Marker marker in _tempMapControl.Markers.ToArray())
                {
                    if (marker is MarkerDeviceDigitalOutput)
                    {
                        if ((marker as MarkerDeviceDigitalOutput).DeviceId == device.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                        }
                    }
                }

                Builder.CoordinatorDataStore.MapUpdate(_tempMapControl.Map);

                // update this map control in the viewer
                MapUpdateViewer(_tempMapControl);
            }
        }

        /// <summary>
        /// Does nothing unless the store's panel list contains this panel. Every map is scanned,
        /// with no containment filter. Panel markers for the panel are removed, along with door
        /// markers whose ParrentId is the panel's Id.
        /// </summary>
        public void MapDeleteAccessControl(AccessControlPanel panel)
        {
            if (Builder.CoordinatorDataStore.AccessControlPanels.Contains(panel) == false) return;

            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                _tempMapControl = new MapControl();

                _tempMapControl.Map = map;

                bool update = false;

                foreach (Marker marker in _tempMapControl.Markers.ToArray())
                {
                    if (marker is MarkerPanel)
                    {
                        if ((marker as MarkerPanel).PanelId == panel.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                            update = true;
                        }
                    }
                    else if (marker is MarkerDoor)
                    {
                        if ((marker as MarkerDoor).ParrentId == panel.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                            update = true;
                        }
                    }
                }

                // The map is saved and its viewer tile reloaded only when at least one marker was
                // removed, which avoids rewriting untouched maps.
                if (update)
                {
                    Builder.CoordinatorDataStore.MapUpdate(_tempMapControl.Map);

                    // update this map control in the viewer
                    MapUpdateViewer(_tempMapControl);
                }
            }
        }

        /// <summary>
        /// Removes website markers whose WebsiteId matches from every map, saving and refreshing
        /// only the maps that changed.
        /// </summary>
        public void MapDeleteWebsite(Website web)
        {
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                _tempMapControl = new MapControl();

                _tempMapControl.Map = map;

                bool update = false;

                foreach (Marker marker in _tempMapControl.Markers.ToArray())
                {
                    if (marker is MarkerWebsite && (marker as MarkerWebsite).WebsiteId == web.Id)
                    {
                        _tempMapControl.MarkerDelete(marker);
                        update = true;
                    }
                }

                if (update)
                {
                    Builder.CoordinatorDataStore.MapUpdate(_tempMapControl.Map);

                    // update this map control in the viewer
                    MapUpdateViewer(_tempMapControl);
                }
            }
        }

        /// <summary>
        /// Skips the map being deleted. It removes sub map markers whose own Id equals the deleted
        /// map's Id, saving and refreshing only the maps that changed.
        /// </summary>
        public void MapDeleteSubMap(Map submap)
        {
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                if (map.Id != submap.Id)
                {
                    _tempMapControl = new MapControl();
                    _tempMapControl.Map = map;

                    bool update = false;

                    foreach (Marker marker in _tempMapControl.Markers.ToArray())
                    {
                        if (marker is MarkerSubMap && (marker as MarkerSubMap).Id == submap.Id)
                        {
                            _tempMapControl.MarkerDelete(marker);
                            update = true;
                        }
                    }

                    if (update)
                    {
                        Builder.CoordinatorDataStore.MapUpdate(_tempMapControl.Map);

                        // update this map control in the viewer
                        MapUpdateViewer(_tempMapControl);
                    }
                }
            }
        }

        /// <summary>
        /// For each open viewer map control with the same Id, its parent is cast to Tile, the tile
        /// is cleared, and the updated map is added back into that same tile. This way the edits
        /// appear in place.
        /// </summary>
        public void MapUpdateViewer(MapControl mapControl)
        {
            foreach (MapControl mc in Builder.CoordinatorViewer.Maps)
            {
                if (mc.Id == mapControl.Id)
                {
                    Tile tile = mc.Parent as Tile;
                    tile.Clear();
                    Builder.CoordinatorViewer.MapAdd(mapControl.Map, tile);
                }
            }
        }
        
        /// <summary>
        /// Rebuilds each access control door's LinkedCameras list from the camera ids stored on its
        /// door marker. Doors not found in the store are skipped, and ids with no matching camera
        /// are dropped.
        /// </summary>
        public void AccessControllerUpdate(MapControl mapControl)
        {
            foreach (MarkerDoor markerAccessDoor in mapControl.AccessControlDoors)
            {
                AccessControlDoor accessDoor = Builder.CoordinatorDataStore.AccessControlDoorGet(markerAccessDoor.ParrentId,
                    markerAccessDoor.DoorId);

                if (accessDoor != null)
                {
                    accessDoor.LinkedCameras.Clear();
                    foreach (Int32 cameraId in markerAccessDoor.LinkedCameras)
                    {
                        Camera camera = Builder.CoordinatorDataStore.CameraGet(cameraId);

                        if (camera != null)
                        {
                            accessDoor.LinkedCameras.Add(camera);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A map with a negative Id also needs the FileTransfer permission. Returns null, adding no
        /// node, when either check fails; otherwise returns the new tree node.
        /// </summary>
        private TreeNode MapAdd(Map map, TreeNode parentNode)
        {
            // check if permission allows
            if (map.Id < 0 && UserHasPermission(PermissionCodeEnum.FileTransfer) == false)
            {
                return null;
            }

            // check if the current user is authorized to access this map
            if (IsMapAccessibleToUser(map) == false)
            {
                return null;
            }

            return MapAddDo(map, parentNode);
        }

        private TreeNode MapAddDo(Map map, TreeNode parentNode)
        {
            return _navigator.MapAdd(parentNode, map);
        }

        private void MapAdd(TreeNode parentNode)
        {
            // Gets the image
            OpenFileDialog LoadImageFileDialogBox = new OpenFileDialog();

            LoadImageFileDialogBox.CheckFileExists = true;
            LoadImageFileDialogBox.CheckPathExists = true;
            LoadImageFileDialogBox.Filter = "PNG files|*.png|JPEG files|*.jpg|GIF files|*.gif|Bitmap Files|*.bmp|All files|*.*";
            LoadImageFileDialogBox.InitialDirectory = @"C:\";
            LoadImageFileDialogBox.Title = CoordinatorText.GetText(TextId.OpenMapTitle);

            if (LoadImageFileDialogBox.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // load the image
            System.Drawing.Image image = null;

            try
            {
                image = System.Drawing.Image.FromFile(LoadImageFileDialogBox.FileName);
            }
            catch (System.Exception e)
            {
                CoordinatorLogging.LogError("Couldn't load map file " + LoadImageFileDialogBox.FileName, e);
                string caption = CoordinatorText.GetText(TextId.CoordinatorError);
                MessageBox.Show(CoordinatorText.GetText(TextId.FileOpenFailed), caption);
                return;
            }

            // get title for the map
            string mapString = CoordinatorText.GetText(TextId.Map);

            Map map = new Map();

            // setup map properties
            map.Parent = ((parentNode == treeNodeMaps) ? null : parentNode.Tag as MapFolder);
            map.Title = String.Format("{0} - {1}", mapString, System.IO.Path.GetFileNameWithoutExtension(LoadImageFileDialogBox.FileName));

            // Cuts the title to 50 characters, the same limit NodeTextEdited applies when a map is
            // renamed.
            if (map.Title.Length > 50)
                map.Title = map.Title.Substring(0, 50);

            map.Image = image;

            // The duplicate title check runs before anything is added, so a clash leaves both the
            // tree and the store untouched.
            if (Builder.CoordinatorDataStore.MapTitleExists(map))
            {
                string c = CoordinatorText.GetText(TextId.CoordinatorWarning);
                MessageBox.Show(CoordinatorText.GetText(TextId.MapWithSameTitleExistAlready), c);
                return;
            }

            // The tree node is added before the map is stored, the reverse of MapDelete. The store
            // add and audit still run if the permission checks return null and no node is created.
            MapAdd(map, parentNode);

            Builder.CoordinatorDataStore.MapAdd(map);

            // Apply the current user's permissions to this new map/camera
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Event, map.Title, 
                string.Format("Map {0} added.", map.Title));
        }

        /// <summary>
        /// With a null or root maps node, the folder passed to the store is null, so top-level maps
        /// are loaded. BeginUpdate and EndUpdate suspend tree redrawing while the nodes are added
        /// one by one.
        /// </summary>
        private void MapsAdd(TreeNode parentNode)
        {
            _navigator.TreeView.BeginUpdate();
            MapFolder parent = null;
            if (parentNode != null && (parentNode != _navigator.TreeNodeMaps))
            {
                parent = parentNode.Tag as MapFolder;
            }

            foreach (Map map in Builder.CoordinatorDataStore.MapsGetInFolder(parent))
            {
                MapAdd(map, parentNode);
            }
            _navigator.TreeView.EndUpdate();
        }

        /// <summary>
        /// Updates the title on the map held by each open tile with the same Id, without reloading
        /// the tile.
        /// </summary>
        private void MapUpdateTitle(Map map)
        {
            foreach (MapControl tempMapControl in Builder.CoordinatorViewer.Maps)
            {
                if (map.Id == tempMapControl.Id)
                {
                    Tile tempTile = tempMapControl.Parent as Tile;
                    tempTile.Map.Title = map.Title; 
                }
            } 
        }

        #endregion Map Node Events

        #region Node Events

        /// <summary>
        /// Opens the map in the next available viewer tab; a null control means it was not added. A
        /// Maps count of 1 after the add means this is the only open map, which is when digital
        /// output polling is started.
        /// </summary>
        public void Navigator_MapDoubleClicked(TreeNode node, Map map)
        {
            Builder.CoordinatorViewer.SwitchToNextAvailableTab();
            MapControl mapControl = Builder.CoordinatorViewer.MapAdd(map);

            if (mapControl == null) return;

            if (mapControl.MarkerAlarmOutputs != null && mapControl.MarkerAlarmOutputs.Count != 0)
            {
                Builder.CoordinatorViewer.UpdateMapMarkerAlarmOutputStatus(mapControl);
            }

            if (Builder.CoordinatorViewer.Maps.Count == 1)
            {
                Builder.CoordinatorDigitalOutputStatus.PollingStart();
            }
        }

        public void Navigator_MapsAddMap(TreeNode parentNode)
        {
            MapAdd(parentNode);
        }

        /// <summary>
        /// Deletes only after the user answers Yes in the confirmation box.
        /// </summary>
        public void Navigator_MapDeleteMap(TreeNode node)
        {
            string msg = CoordinatorText.GetText(TextId.DeleteMapMessage);
            string caption = CoordinatorText.GetText(TextId.ConfirmDelete);
            DialogResult result = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                MapDelete(node.Tag as Map);
            }
        }

        /// <summary>
        /// An audit entry is written only when the configure dialog returns OK. It uses the map's
        /// title as the subject and the node text in the message.
        /// </summary>
        public void Navigator_MapConfigureMap(TreeNode node)
        {
            if (!(node.Tag is Map))
            {
                // No Map tag
                return;
            }

            Builder.CoordinatorFormMapConfigure.Map = node.Tag as Map;
            if (Builder.CoordinatorFormMapConfigure.ShowMapConfigure() != DialogResult.OK)
            {
                return;
            }

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Event, (node.Tag as Map).Title, 
                string.Format("Map {0} configured.", node.Text));
        }

        /// <summary>
        /// The existence check uses the raw newName, before NodeTextEdited trims it and replaces
        /// '/'. A clash the store detects after that normalization lands in the
        /// DuplicateTitleException handler, which restores the old title. On success, open tiles
        /// get the new title and the audit records old and new.
        /// </summary>
        public string Navigator_MapTitleEdited(TreeNode node, Map map, string newName)
        {
            if (Builder.CoordinatorDataStore.MapTitleExists(newName))
            {
                string c = CoordinatorText.GetText(TextId.CoordinatorWarning);
                MessageBox.Show(CoordinatorText.GetText(TextId.MapWithSameTitleExistAlready), c);
                return map.Title;
            }

            string previous = map.Title;
            map.Title = this.NodeTextEdited(node, map.Title, newName, 50);

            try
            {
                Builder.CoordinatorDataStore.MapUpdate(map);

                this.MapUpdateTitle(map);

                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Event, previous, 
                    string.Format("Map title edited from {0} to {1}.", previous, map.Title));

                return map.Title;
            }
            catch (DuplicateTitleException)
            {
                map.Title = previous;

                string caption = CoordinatorText.GetText(TextId.CoordinatorFailure);
                MessageBox.Show(CoordinatorText.GetText(TextId.MapFolderWithSameTitleExistAlready), caption);

                return map.Title;
            }
        }

        /// <summary>
        /// Persists the map as it stands when the move event fires.
        /// </summary>
        public void Navigator_MapMoved(TreeNode node, Map map)
        {
            Builder.CoordinatorDataStore.MapUpdate(map);
        }

        /// <summary>
        /// Mirrors viewer map selection into tree node selection. Selections that originate in the
        /// tree are ignored, so the two views don't keep re-triggering each other.
        /// </summary>
        public void Navigator_MapViewSelectionChanged()
        {
            if (_navigator.SelectionFromTreeViewNodes)
            {
                // the selection event was generated from the treeview user interface, do nothing!
                return;
            }

            List<MapControl> mapControls = Builder.CoordinatorViewer.MapsSelected;
            List<TreeNode> tempTreeNodeNodes = new List<TreeNode>();

            foreach (MapControl mapControl in mapControls)
            {
                TreeNode tempTreeNode = _navigator.MapNodeFind(mapControl.Map);

                if (tempTreeNode != null)
                {
                    tempTreeNodeNodes.Add(tempTreeNode);
                }
            }

            // SelectionFromViewer is raised only around the assignment, so tree-side handlers can
            // tell this change came from the viewer.
            _navigator.SelectionFromViewer = true;
            _navigator.SelectedNodes = tempTreeNodeNodes;
            _navigator.SelectionFromViewer = false;
        }

        /// <summary>
        /// A CameraSlot of -1 marks a device-level output. Any other value routes to alarm output
        /// markers tied to a camera slot. Only markers on maps currently open in the viewer are
        /// updated.
        /// </summary>
        public void Map_MarkerStatusUpdate(Device device, DigitalOutput output)
        {
            // MarkerCameraDo or MarkerDeviceDo with specified Device and DigitalOutput will be updated

            if (output.CameraSlot != -1)
            {
                // MarkerCameraDo

                Camera camera = null;

                List<Camera> cameras = new List<Camera>();

                // Collects the device's cameras followed by those of its encoders and panoramic
                // cameras. The first camera whose OutputCount exceeds the slot is used. For
                // example, with CameraSlot 1, the first camera with 2 or more outputs is chosen.
                cameras = cameras.Concat(device.Cameras).ToList();
                cameras = cameras.Concat(device.Encoders.SelectMany(encoder => encoder.Cameras)).ToList();
                cameras = cameras.Concat(device.PanoramicCameras.SelectMany(panCam => panCam.Cameras)).ToList();

                camera = cameras.FirstOrDefault(cam => cam.OutputCount > output.CameraSlot);

                if (camera == null) return;

                List<MarkerAlarmOutput> markerCameraDigitalOutputs = Builder.CoordinatorViewer.Maps.SelectMany(
                    mapControl => mapControl.MarkerAlarmOutputs).ToList();

                markerCameraDigitalOutputs = markerCameraDigitalOutputs.Where(
                    mcdo => mcdo.CameraId == camera.Id && mcdo.CameraSlot == output.CameraSlot).ToList();

                if (markerCameraDigitalOutputs == null) return;

                foreach (MarkerAlarmOutput markerCameraDo in markerCameraDigitalOutputs)
                {
                    markerCameraDo.TriggerState = output.IsTriggered ? MarkerAlarmOutput.AlarmTriggerState.Triggered : 
                        MarkerAlarmOutput.AlarmTriggerState.NotTriggered;
                }
            }
            else
            {
                // MarkerDeviceDo

                List<MarkerDeviceDigitalOutput> markerDeviceDigitalOutputs = Builder.CoordinatorViewer.Maps.SelectMany(
                    mapControl => mapControl.MarkerDeviceDigitalOutputs).ToList();

                // Matches device output markers by DeviceId and by output.Slot rather than
                // CameraSlot.
                markerDeviceDigitalOutputs = markerDeviceDigitalOutputs.Where(
                    mdcdo => mdcdo.DeviceId == device.Id && mdcdo.DeviceSlot == output.Slot).ToList();

                foreach (MarkerDeviceDigitalOutput markerDeviceDo in markerDeviceDigitalOutputs)
                {
                    markerDeviceDo.TriggerState = output.IsTriggered ? MarkerDeviceDigitalOutput.AlarmTriggerState.Triggered : 
                        MarkerDeviceDigitalOutput.AlarmTriggerState.NotTriggered;
                }
            }
        }

        #endregion Node Events
    }
}
