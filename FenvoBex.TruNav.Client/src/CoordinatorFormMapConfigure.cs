/*
 * Drives the map-configuration dialog: it edits one Map in the dialog's map control and keeps the
 * dialog's navigator tree in step with what the map holds. Items dragged from the navigator
 * (cameras, camera views, panels, doors, websites, sub-maps, devices) are checked during the drag,
 * turned into markers on drop, and marked in the tree with normal or grayed-out icons. Map must be
 * assigned before ShowMapConfigure is called. The OK button saves the map and refreshes the main
 * navigator. Camera and device alarm outputs come from each device's DigitalOutputs list. When
 * that list is empty it is reloaded through the HAL: on a BackgroundWorker for cameras, and on the
 * calling thread for devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Every member acts on the single FormMapConfigure held in _formMapConfigure, exposed through
    /// the MapControl and MapNavigator properties.
    /// </summary>
    public class CoordinatorFormMapConfigure : CoordinatorMapControl
    {
        /// <summary>
        /// Reads straight from the dialog's map control. Assigning null is ignored by SetMap, so
        /// the getter keeps returning the earlier map.
        /// </summary>
        public Map Map
        {
            get { return MapControl.Map; }
            set { SetMap(value); }
        }

        /// <summary>
        /// The getter returns the dialog's map control and the setter discards its value, so code
        /// using the base property cannot swap the control out.
        /// </summary>
        public override MapControl MapControl
        {
            get { return _formMapConfigure.MapControl; }
            set { /* cannot reassing */ }
        }

        /// <summary>
        /// A null map leaves the current one in place. Otherwise the map is assigned first, then
        /// fitted to view and made writable, and only then are marker handlers bound through the
        /// base class.
        /// </summary>
        private void SetMap(Map value)
        {
            if (value == null)
            {
                return;
            }

            MapControl.Map = value;
            MapControl.ZoomToFit();

            MapControl.IsReadOnly = false;

            BindMarkerEventHandlers();
        }

        public MapNavigator MapNavigator
        {
            get { return _formMapConfigure.Navigator; }
        }
        
        /// <summary>
        /// Backs the MapControl and MapNavigator properties; the constructor assigns the instance
        /// whose events it wires.
        /// </summary>
        private FormMapConfigure _formMapConfigure = new FormMapConfigure();

        /// <summary>
        /// Routes the OK button, marker delete requests and the map control's drag-enter, drag-over
        /// and drop events to the handlers in this class.
        /// </summary>
        public CoordinatorFormMapConfigure()
        {
            _formMapConfigure = new FormMapConfigure();
            _formMapConfigure.buttonOk.Click += FormMapConfigure_ButtonOk_Click;
            _formMapConfigure.MapControl.MapMarkerDeleteRequested += MapControl_MapMarkerDeleteRequested;

            _formMapConfigure.MapControl.DragEnter += MapControl_DragEnter;
            _formMapConfigure.MapControl.DragOver += MapControl_DragOver;
            _formMapConfigure.MapControl.DragDrop += MapControl_DragDrop;
        }

        /// <summary>
        /// Map.Id is read on the first line, so a Map must have been assigned before this is
        /// called. Edit mode is on only while the modal dialog is open and is switched off whatever
        /// result it returns.
        /// </summary>
        public DialogResult ShowMapConfigure()
        {
            // Hides the map being edited from the navigator before it is filled, so the map cannot
            // be offered as a sub-map of itself.
            MapNavigator.HidingMapId = Map.Id;
            MapNavigator.PopulateNavigator();

            MapControl.ZoomToFit();

            MapControl.IsEdit = true;
            // Runs after PopulateNavigator so the freshly built nodes get their icons.
            GrayOutNavigatorItemsNotOnMap();
            // Leaves every device's output list empty. Later camera and device drops see a count
            // of zero and reload the outputs through the HAL.
            ClearAllDeviceDigitalOutPuts();

            DialogResult result = _formMapConfigure.ShowDialog(Builder.FormMain);
            MapControl.IsEdit = false;

            return result;
        }

        /// <summary>
        /// Edit mode is cleared before the map is handed to the data store. The main navigator's
        /// map viewer and access-controller state are then refreshed from this map control.
        /// </summary>
        private void FormMapConfigure_ButtonOk_Click(object sender, EventArgs e)
        {
            MapControl.IsEdit = false;
            Builder.CoordinatorDataStore.MapUpdate(MapControl.Map);
            Builder.CoordinatorNavigator.MapUpdateViewer(MapControl);
            Builder.CoordinatorNavigator.AccessControllerUpdate(MapControl);
        }

        /// <summary>
        /// Null markers and markers with no Map are ignored, and nothing is deleted unless the user
        /// answers Yes. After deletion, panel, door, sub-map and website markers have their
        /// navigator icon recomputed. Camera markers are instead unlinked from door markers, and
        /// their alarm-output markers are removed.
        /// </summary>
        protected override void MapControl_MapMarkerDeleteRequested(Marker marker)
        {
            if (marker == null)
            {
                return;
            }

            if (marker.Map == null)
            {
                return;
            }

            string message = CoordinatorText.GetText(TextId.MapMarkerDeleteWarningMessage);
            string text = CoordinatorText.GetText(TextId.MapMarkerDeleteWarningText);
            DialogResult result = MessageBox.Show(message, text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != DialogResult.Yes)
            {
                return;
            }

            // Deletes before the gray-out checks, so the Contains lookups those checks run no
            // longer find this marker and its node turns gray.
            marker.Map.MarkerDelete(marker);

            if (marker is MarkerPanel)
            {
                GrayOutNavigatorPanelIfNotOnMap(marker as MarkerPanel);
            }
            else if (marker is MarkerDoor)
            {
                GrayOutNavigatorDoorIfNotOnMap(marker as MarkerDoor);
            }
            else if (marker is MarkerCamera)
            {
                RemoveLinkedCamera(marker);
                RemoveCameraMarkerAlarmOutputs(marker);
            }
            else if (marker is MarkerSubMap)
            {
                GrayOutNavigatorSubMapIfNotOnMap(marker as MarkerSubMap);
            }
            else if (marker is MarkerWebsite)
            {
                GrayOutNavigatorWebsiteIfNotOnMap(marker as MarkerWebsite);
            }
        }

        /// <summary>
        /// Removes the camera's id from the LinkedCameras list of every door marker on the map;
        /// doors that do not link it are left unchanged.
        /// </summary>
        private void RemoveLinkedCamera(Marker marker)
        {
            if (marker is MarkerCamera)
            {
                MarkerCamera markerCamera = marker as MarkerCamera;

                foreach (MarkerDoor doorMarker in MapControl.AccessControlDoors)
                {
                    if (doorMarker.LinkedCameras.Contains(markerCamera.CameraId))
                    {
                        doorMarker.LinkedCameras.Remove(markerCamera.CameraId);
                    }
                }
            }
        }
        /// <summary>
        /// Sets every panel and door node to its grayed-out icon first, then walks the map's
        /// markers so that items actually present get their normal icon back. Example: a door
        /// placed on the map ends with the closed-door icon, while a door that only appears in the
        /// tree stays grayed out.
        /// </summary>
        private void GrayOutNavigatorItemsNotOnMap()
        {
            foreach (TreeNode treeNode in MapNavigator.Navigator.AllNodes)
            {
                if (MapNavigator.Navigator.IsAccessControlPanelNode(treeNode))
                {
                    treeNode.ImageIndex = Navigator.ImageIndex.AccessControllerPanelGrayedOut;
                    // Matching the selected image keeps the icon from changing when the node is
                    // selected.
                    treeNode.SelectedImageIndex = treeNode.ImageIndex;
                }
                else if (MapNavigator.Navigator.IsAccessControlDoorNode(treeNode))
                {
                    treeNode.ImageIndex = Navigator.ImageIndex.AccessControllerDoorClosedGrayedOut;
                    treeNode.SelectedImageIndex = treeNode.ImageIndex;
                }
            }

            foreach (Marker marker in MapControl.Markers)
            {
                if (marker is MarkerCamera)
                {
                    GrayOutNavigatorCameraIfNotOnMap(marker as MarkerCamera);
                }
                else if (marker is MarkerPanel)
                {
                    GrayOutNavigatorPanelIfNotOnMap(marker as MarkerPanel);
                }
                else if (marker is MarkerDoor)
                {
                    GrayOutNavigatorDoorIfNotOnMap(marker as MarkerDoor);
                }
                else if (marker is MarkerSubMap)
                {
                    GrayOutNavigatorSubMapIfNotOnMap(marker as MarkerSubMap);
                }
                else if (marker is MarkerWebsite)
                {
                    GrayOutNavigatorWebsiteIfNotOnMap(marker as MarkerWebsite);
                }
            }

        }

        /// <summary>
        /// Clears the output list of every device in the data store; see the count-of-zero checks
        /// in MapAddCameraAlarmMarker and MapAddDeviceDigitalOutputs.
        /// </summary>
        private void ClearAllDeviceDigitalOutPuts()
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                device.DigitalOutputs.Clear();
            }
        }

        /// <summary>
        /// FindAll gathers the matching alarm-output markers into their own list before any
        /// deletion, so removing markers does not alter the collection being enumerated.
        /// </summary>
        private void RemoveCameraMarkerAlarmOutputs(Marker marker)
        {
            if (marker is MarkerCamera)
            {
                MarkerCamera camera = marker as MarkerCamera;
                
                List<MarkerAlarmOutput> alarmMarkers = MapControl.MarkerAlarmOutputs
                    .FindAll(x => x.CameraId == camera.CameraId)
                    .ToList();

                foreach (MarkerAlarmOutput doMarker in alarmMarkers.ToList())
                {
                    // Deletes through the camera marker's Map, the same map the camera itself was
                    // removed from.
                    marker.Map.MarkerDelete(doMarker);
                }
            }
        }

        /// <summary>
        /// Looks up the navigator node by panel id and door id. It shows the closed-door icon if
        /// the map still contains that door and the grayed-out icon if not. A missing node or a tag
        /// that is not a door leaves the tree unchanged.
        /// </summary>
        public void GrayOutNavigatorDoorIfNotOnMap(MarkerDoor marker)
        {
            TreeNode doorNode = FindDoorTreeNode(marker.ParrentId, marker.DoorId);
            if (doorNode == null)
            {
                return;
            }

            AccessControlDoor door = doorNode.Tag as AccessControlDoor;

            if (door == null)
            {
                return;
            }

            bool mapContainsDoor = MapControl.ContainsAccessControlDoor(door.ParrentId, door.Id);
            int normalImageIndex = Navigator.ImageIndex.AccessControllerDoorClosed;
            int greyedOutImageIndex = Navigator.ImageIndex.AccessControllerDoorClosedGrayedOut;
            doorNode.ImageIndex = mapContainsDoor ? normalImageIndex : greyedOutImageIndex;
        }

        /// <summary>
        /// Null doors and doors already on the map are ignored. The new marker is editable, copies
        /// the ids of the door's linked cameras, and is placed at the current mouse position in
        /// screen coordinates. The matching navigator node then gets the normal closed-door icon.
        /// </summary>
        public void MapAddDoor(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }

            if (MapControl.ContainsAccessControlDoor(door.ParrentId, door.Id))
            {
                return;
            }

            MarkerDoor marker = new MarkerDoor();
            marker.DoorId = door.Id;
            marker.Text = door.Title;
            marker.ParrentId = door.Panel.Id;
            marker.IsEdit = true;

            foreach (Camera camera in door.LinkedCameras)
            {
                marker.LinkedCameras.Add(camera.Id);
            }

            MapControl.MarkerAdd(marker, Cursor.Position);
            BindEventHandlersMarkerDoor(marker);

            TreeNode doorNode = FindDoorTreeNode(door.ParrentId, door.Id);
            if (doorNode == null)
            {
                return;
            }

            doorNode.ImageIndex = Navigator.ImageIndex.AccessControllerDoorClosed;
            doorNode.SelectedImageIndex = doorNode.ImageIndex;
        }

        /// <summary>
        /// The base handler runs first; then the door's navigator node is selected so the tree
        /// follows the marker pressed on the map.
        /// </summary>
        protected override void Door_MarkerMouseDown(Marker marker, MouseEventArgs e)
        {
            base.Door_MarkerMouseDown(marker, e);

            MarkerDoor markerDoor = marker as MarkerDoor;

            TreeNode treeNode = FindDoorTreeNode(markerDoor.ParrentId, markerDoor.DoorId);
            if (treeNode != null)
            {
                _formMapConfigure.Navigator.Navigator.TreeView.SelectedNode = treeNode;
            }
        }

        /// <summary>
        /// Replaces the navigator's multi-selection with the clicked door's node alone. If no node
        /// matches, the existing selection is kept.
        /// </summary>
        protected override void Door_MarkerClicked(Marker marker)
        {
            MarkerDoor markerDoor = marker as MarkerDoor;

            TreeNode doorNode = FindDoorTreeNode(markerDoor.ParrentId, markerDoor.DoorId);
            if (doorNode == null)
            {
                return;
            }

            _formMapConfigure.Navigator.Navigator.ClearSelectedNodes();
            _formMapConfigure.Navigator.Navigator.SelectedNodes.Add(doorNode);
        }

        /// <summary>
        /// Scans every navigator node in order and returns the first door whose parent panel id and
        /// own id both match, or null.
        /// </summary>
        private TreeNode FindDoorTreeNode(int panelId, int doorId)
        {
            foreach (TreeNode treeNode in _formMapConfigure.Navigator.Navigator.AllNodes)
            {
                if (treeNode.Tag != null && treeNode.Tag is AccessControlDoor)
                {
                    AccessControlDoor door = treeNode.Tag as AccessControlDoor;
                    if (door.ParrentId == panelId && door.Id == doorId)
                    {
                        return treeNode;
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Shows the online icon when MapContainsPanel finds the panel and the grayed-out icon when
        /// it does not. A missing node or a non-panel tag leaves the tree unchanged.
        /// </summary>
        public void GrayOutNavigatorPanelIfNotOnMap(MarkerPanel marker)
        {
            TreeNode panelNode = FindAccessControlPanelTreeNode(marker.PanelId);
            if (panelNode == null)
            {
                return;
            }

            AccessControlPanel panel = panelNode.Tag as AccessControlPanel;

            if (panel == null)
            {
                return;
            }

            bool mapContainsPanel = MapContainsPanel(panel);
            panelNode.ImageIndex = mapContainsPanel ? Navigator.ImageIndex.AccessControllerPanelOnline : Navigator.ImageIndex.AccessControllerPanelGrayedOut;
            panelNode.SelectedImageIndex = panelNode.ImageIndex;
        }

        /// <summary>
        /// Same pattern as Door_MarkerMouseDown: the base handler runs, then the panel's tree node
        /// is selected.
        /// </summary>
        protected override void Panel_MarkerMouseDown(Marker marker, MouseEventArgs e)
        {
            base.Panel_MarkerMouseDown(marker, e);

            MarkerPanel markerPanel = marker as MarkerPanel;

            TreeNode treeNode = FindAccessControlPanelTreeNode(markerPanel.PanelId);
            if (treeNode != null)
            {
                _formMapConfigure.Navigator.Navigator.TreeView.SelectedNode = treeNode;
            }
        }

        /// <summary>
        /// Null panels and panels already on the map are ignored. Otherwise a marker is placed at
        /// the mouse position and its handlers are bound, and the panel's node switches to the
        /// online icon.
        /// </summary>
        public void MapAddPanel(AccessControlPanel panel)
        {
            if (panel == null)
            {
                return;
            }

            if (MapContainsPanel(panel))
            {
                return;
            }

            MarkerPanel marker = new MarkerPanel();
            marker.PanelId = panel.Id;
            marker.Text = panel.Title;

            MapControl.MarkerAdd(marker, Cursor.Position);
            BindEventHandlersMarkerPanel(marker);

            TreeNode panelNode = FindAccessControlPanelTreeNode(panel.Id);
            if (panelNode == null)
            {
                return;
            }

            panelNode.ImageIndex = Navigator.ImageIndex.AccessControllerPanelOnline;
            panelNode.SelectedImageIndex = panelNode.ImageIndex;
        }

        /// <summary>
        /// Returns the first navigator node tagged with a panel of this id, or null.
        /// </summary>
        private TreeNode FindAccessControlPanelTreeNode(int panelId)
        {
            foreach (TreeNode treeNode in _formMapConfigure.Navigator.Navigator.AllNodes)
            {
                if (treeNode.Tag != null
                    && treeNode.Tag is AccessControlPanel
                    && (treeNode.Tag as AccessControlPanel).Id == panelId)
                {
                    return treeNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds one alarm-output marker for each device output on this camera's slot, in a column
        /// beside the camera marker. The camera's normalized centre is scaled by its magnification
        /// and converted from panelMain coordinates to screen coordinates. Example: centre (0.5,
        /// 0.4) at magnification 200 gives panel point (100, 80). The first marker goes 25 pixels
        /// right of the screen point, and each later marker 15 pixels lower.
        /// </summary>
        private void MapAddMarkerAlarmOutput(Camera camera, MarkerCamera markerCamera)
        {
            List<DigitalOutput> cameraOutputs = camera.Device.DigitalOutputs
                .FindAll(d => d.CameraSlot == camera.Slot)
                    .ToList();
            float x = markerCamera.NormalizedCenter.X * markerCamera.Magnification;
            float y = markerCamera.NormalizedCenter.Y * markerCamera.Magnification;
            Point point = new Point((int)x, (int)y);
            point = MapControl.panelMain.PointToScreen(point);

            // This instance is used only to read its Width for the starting row; it is never added
            // to the map.
            MarkerAlarmOutput markerAlarmOutput = new MarkerAlarmOutput();

            int positionX = point.X + 25;
            // Moves up by half the camera marker's height, then down by half an alarm marker's
            // width, with integer division. Example: height 31 and width 15 give Y - 15 + 7, eight
            // pixels above the centre.
            int positionY = point.Y - markerCamera.Height / 2 + markerAlarmOutput.Width / 2;

            foreach (DigitalOutput digitalOutput in cameraOutputs)
            {
                // Each marker starts with no trigger state, keeps its DigitalOutput in Tag, and is
                // flagged as sitting at its default position.
                MarkerAlarmOutput markerDO = new MarkerAlarmOutput
                {
                    CameraId = camera.Id,
                    CameraSlot = digitalOutput.CameraSlot,
                    DigitalOutputNumber = digitalOutput.Number,
                    TriggerState = MarkerAlarmOutput.AlarmTriggerState.None,
                    Text = string.Format("{0} on {1}", digitalOutput.AlarmType, camera.Title),
                    Tag = digitalOutput,
                    IsMarkerInDefaultPosition = true
                };

                var newPosition = new Point(positionX, positionY);

                MapControl.MarkerAdd(markerDO, newPosition);

                positionY += 15;

                BindEventHandlersMarker(markerDO);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It passes the argument array (camera, camera marker) back as
        /// the result, then reloads the camera's device outputs through the HAL. If the HAL call
        /// throws, the completion handler receives it as Error.
        /// </summary>
        private void UpdateDigitalAlarmIO(object sender, DoWorkEventArgs e)
        {
            object[] arguments = e.Argument as object[];
            Camera camera = arguments[0] as Camera;
            e.Result = arguments;
            // update DigitalOutputs via HAL
            Builder.CoordinatorHal.UpdateDigitalAlarmIO(camera.Device);
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context that started it, so the
        /// status message and marker creation run there. On error, only the status message is shown
        /// and no markers are added.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // display error
                Builder.FormMain.ShowStatusMessageError(e.Error.Message);
                return;
            }
            object[] arguments = e.Result as object[];
            Camera camera = arguments[0] as Camera;
            MarkerCamera markerCamera = arguments[1] as MarkerCamera;
            MapAddMarkerAlarmOutput(camera, markerCamera);
            
        }

        /// <summary>
        /// When the device has no outputs yet, they are loaded on a BackgroundWorker and this
        /// returns at once; the markers are added later by Worker_RunWorkerCompleted. Otherwise
        /// markers are added only if at least one output is on the camera's slot.
        /// </summary>
        private void MapAddCameraAlarmMarker(MarkerCamera marker, Camera camera)
        {
            if (camera.Device.DigitalOutputs.Count() == 0)
            {
                object[] arguments = { camera, marker };
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += UpdateDigitalAlarmIO;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                worker.RunWorkerAsync(arguments);
                return;
            }
            List<DigitalOutput> alarmOutputs = camera.Device.DigitalOutputs.FindAll(
                x => x.CameraSlot == camera.Slot).ToList();
            if ((alarmOutputs != null) && (alarmOutputs.Count()) == 0)
            {
                return;
            }
            MapAddMarkerAlarmOutput(camera, marker);
        }

        /// <summary>
        /// Drop point saved by the device overload of MapAddDeviceDigitalOutputs and read by the
        /// list overload, so the list overload places markers relative to the most recent device
        /// drop.
        /// </summary>
        protected int _deviceDropPoisionX;
        protected int _deviceDropPoisionY;
        /// <summary>
        /// Saves the drop point and reloads the device's outputs through the HAL on the calling
        /// thread if the list is empty, under a wait cursor. The DeviceDigitalOutputs dialog opens
        /// only when at least one output has CameraSlot equal to -1.
        /// </summary>
        public void MapAddDeviceDigitalOutputs(Device device, int deviceDragDropPositionX, int deviceDragDropPositionY)
        {
            _deviceDropPoisionX = deviceDragDropPositionX;
            _deviceDropPoisionY = deviceDragDropPositionY;

            Cursor.Current = Cursors.WaitCursor;
            DeviceDigitalOutputs deviceOutputs = new DeviceDigitalOutputs();
            
            if (device.DigitalOutputs.Count == 0)
            {
                Builder.CoordinatorHal.UpdateDigitalAlarmIO(device);
            }
            List<DigitalOutput> alarmOutputs = device.DigitalOutputs.FindAll(
                o => o.CameraSlot == -1).ToList();

            if ((alarmOutputs != null) && (alarmOutputs.Count()) <= 0)
            {
                return;
            }
            deviceOutputs.AddDeviceDigitalOutputs(device, MapControl);
            Cursor.Current = Cursors.Default;
            deviceOutputs.ShowDialog(Builder.FormMain);
        }

        /// <summary>
        /// Places the markers in a column that starts 25 pixels right of the saved drop point and
        /// half a device-output marker's width above it, 15 pixels apart. Example: drop at (400,
        /// 300) with width 20 gives (425, 290), then (425, 305), then (425, 320).
        /// </summary>
        public void MapAddDeviceDigitalOutputs(List<MarkerDeviceDigitalOutput> markers)
        {
            // Created only to read the default Width; it is not added to the map.
            MarkerDeviceDigitalOutput markerDeviceDO = new MarkerDeviceDigitalOutput();
            int positionX = _deviceDropPoisionX + 25;
            int positionY = _deviceDropPoisionY - markerDeviceDO.Width / 2;

            foreach (MarkerDeviceDigitalOutput marker in markers)
            {
                Point position = new Point(positionX, positionY);

                MapControl.MarkerAdd(marker, position);
                positionY += 15;
                BindEventHandlersMarker(marker);
            }
        }

        public void GrayOutNavigatorCameraIfNotOnMap(MarkerCamera marker)
        {
            
        }

        /// <summary>
        /// If a marker for this camera id already exists, a warning is shown and nothing is added.
        /// CameraView is tested before PtzEnabled, so a camera view gets the fisheye marker even
        /// when PTZ is enabled. Other PTZ cameras get the dome marker and the rest get the brick
        /// marker. Alarm-output markers are added after the camera marker is placed.
        /// </summary>
        public void MapAddCamera(Camera camera)
        {
            if (MapContainsCamera(camera))
            {
                string message = CoordinatorText.GetText(TextId.MapErrorSameCameraWarningMessage);
                string text = CoordinatorText.GetText(TextId.MapErrorSameCameraWarningText);

                MessageBox.Show(message, text);
                return;
            }

            MarkerCamera marker;
            if (camera is CameraView)
            {
                marker = new MarkerCameraFisheye();
            }
            else if (camera.PtzEnabled)
            {
                marker = new MarkerCameraDome();
            }
            else
            {
                marker = new MarkerCameraBrick();
            }

            marker.CameraId = camera.Id;
            // Labels the marker with the camera title followed by its device's title, for example
            // "Lobby on Recorder 1".
            marker.Text = string.Format("{0} on {1}", camera.Title, camera.Device.Title);

            MapControl.MarkerAdd(marker, Cursor.Position);
            BindEventHandlersMarker(marker);
            MapAddCameraAlarmMarker(marker, camera);
        }

        /// <summary>
        /// Linear scan of all markers for a camera marker with the same CameraId.
        /// </summary>
        private bool MapContainsCamera(Camera camera)
        {
            foreach (Marker marker in MapControl.Markers)
            {
                MarkerCamera markerCamera = marker as MarkerCamera;
                if (markerCamera != null)
                {
                    if (markerCamera.CameraId == camera.Id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shares DragDropSetCursor with DragOver so that entering and moving over the map give the
        /// same cursor feedback.
        /// </summary>
        private void MapControl_DragEnter(object sender, DragEventArgs e)
        {
            DragDropSetCursor(e);
        }

        private void MapControl_DragOver(object sender, DragEventArgs e)
        {
            DragDropSetCursor(e);
        }

        /// <summary>
        /// Starts from None and allows a drop only when three things hold: the screen point lies on
        /// the map, the data carries one of the supported types, and that object is not already on
        /// the map. Each type is read from the data using its full type name as the format.
        /// </summary>
        private void DragDropSetCursor(DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (!MapControl.MapContainsScreenPoint(new Point(e.X, e.Y)))
            {
                return;
            }

            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            CameraView cameraView = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            AccessControlPanel accessControlPanel = e.Data.GetData(typeof(AccessControlPanel).FullName) as AccessControlPanel;
            AccessControlDoor accessControlDoor = e.Data.GetData(typeof(AccessControlDoor).FullName) as AccessControlDoor;
            Website website = e.Data.GetData(typeof(Website).FullName) as Website;
            Map map = e.Data.GetData(typeof(Map).FullName) as Map;
            Device device = e.Data.GetData(typeof(Device).FullName) as Device;

            // None of the supported formats is present, so the effect stays None.
            if (camera == null
              && cameraView == null
              && accessControlPanel == null
              && accessControlDoor == null             
              && website == null
              && map == null
              && device == null)
            {
                return;
            }

            if (camera != null && MapControl.ContainsCamera(camera.Id))
            {
                return;
            }

            if (accessControlPanel != null
                && MapControl.ContainsAccessControlPanel(accessControlPanel.Id))
            {
                return;
            }

            if (accessControlDoor != null
                && MapControl.ContainsAccessControlDoor(accessControlDoor.ParrentId, accessControlDoor.Id))
            {
                return;
            }

            if (website != null
                && MapControl.ContainsWebsite(website.Id))
            {
                return;
            }
           
            if (map != null
                && MapControl.ContainsSubMap(map.Id))
            {
                return;
            }
            if (device != null
                && MapControl.ContainsSubMap(device.Id))
            {
                return;
            }           


            // Every check passed. The drop is accepted, and MapControl_DragDrop decides which
            // marker to create.
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Checks the formats in a fixed order (camera, camera view, panel, door, website, sub-map,
        /// device) and handles only the first one found. Devices use the drop's screen coordinates;
        /// all other items are placed at Cursor.Position by their add methods.
        /// </summary>
        public void MapControl_DragDrop(object sender, DragEventArgs e)
        {
            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            if (camera != null)
            {
                MapAddCamera(camera);
                return;
            }

            CameraView cameraView = e.Data.GetData(typeof(CameraView).FullName) as CameraView;
            if (cameraView != null)
            {
                MapAddCamera(cameraView);
                return;
            }

            AccessControlPanel accessControlPanel = e.Data.GetData(typeof(AccessControlPanel).FullName) as AccessControlPanel;
            if (accessControlPanel != null)
            {
                MapAddPanel(accessControlPanel);
                return;
            }

            AccessControlDoor accessControlDoor = e.Data.GetData(typeof(AccessControlDoor).FullName) as AccessControlDoor;
            if (accessControlDoor != null)
            {
                MapAddDoor(accessControlDoor);
                return;
            }

            Website website = e.Data.GetData(typeof(Website).FullName) as Website;
            if (website != null)
            {
                MapAddWebsite(website);
                return;
            }

            Map map = e.Data.GetData(typeof(Map).FullName) as Map;
            if (map != null)
            {
                MapAddSubMap(map);
                return;
            }

            Device device = e.Data.GetData(typeof(Device).FullName) as Device;
            if (device != null)
            {
                MapAddDeviceDigitalOutputs(device, e.X, e.Y);
                return;
            }
        }

        /// <summary>
        /// Null maps and sub-maps already on the map are ignored. Otherwise a marker with the map's
        /// id and title is placed at the mouse position.
        /// </summary>
        public void MapAddSubMap(Map map)
        {
            if (map == null)
            {
                return;
            }

            if (MapControl.ContainsSubMap(map.Id))
            {
                return;
            }

            MarkerSubMap marker = new MarkerSubMap();
            marker.Id = map.Id;
            marker.Text = map.Title;
            MapControl.MarkerAdd(marker, Cursor.Position);
        }

        /// <summary>
        /// Picks one of two fixed navigator image indices, depending on whether this map still
        /// contains the sub-map. A missing node or a non-Map tag leaves the icon unchanged.
        /// </summary>
        public void GrayOutNavigatorSubMapIfNotOnMap(MarkerSubMap marker)
        {
            TreeNode mapNode = FindMapTreeNode(marker.Id);
            if (mapNode == null)
            {
                return;
            }

            Map map = mapNode.Tag as Map;

            if (map == null)
            {
                return;
            }

            bool mapContainsSubMap = MapControl.ContainsSubMap(map.Id);
            mapNode.ImageIndex = mapContainsSubMap ? 35 : 34;
            mapNode.SelectedImageIndex = mapNode.ImageIndex;
        }

        /// <summary>
        /// Returns the first navigator node tagged with a Map of this id, or null.
        /// </summary>
        private TreeNode FindMapTreeNode(int mapId)
        {
            foreach (TreeNode treeNode in _formMapConfigure.Navigator.Navigator.AllNodes)
            {
                if (treeNode.Tag != null
                    && treeNode.Tag is Map
                    && (treeNode.Tag as Map).Id == mapId)
                {
                    return treeNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Null websites and websites already on the map are ignored. Otherwise a marker with the
        /// website's id and title is placed at the mouse position.
        /// </summary>
        public void MapAddWebsite(Website website)
        {
            if (website == null)
            {
                return;
            }

            if (MapControl.ContainsWebsite(website.Id))
            {
                return;
            }

            MarkerWebsite marker = new MarkerWebsite();
            marker.WebsiteId = website.Id;
            marker.Text = website.Title;

            MapControl.MarkerAdd(marker, Cursor.Position);
        }

        /// <summary>
        /// A missing node or a non-Website tag leaves the icon unchanged. So does a URL that
        /// contains the fixed host string when compared in lower case. Otherwise one of two fixed
        /// image indices is chosen, depending on whether the map still contains the website.
        /// </summary>
        public void GrayOutNavigatorWebsiteIfNotOnMap(MarkerWebsite marker)
        {
            TreeNode webNode = FindWebsiteTreeNode(marker.WebsiteId);
            if (webNode == null)
            {
                return;
            }

            Website web = webNode.Tag as Website;

            if (web == null)
            {
                return;
            }

            if (web.Url.ToLower().Contains("lorreria.com"))
            {
                return;
            }

            bool mapContainsWebsite = MapControl.ContainsWebsite(web.Id);
            webNode.ImageIndex = mapContainsWebsite ? 57 : 54;
            webNode.SelectedImageIndex = webNode.ImageIndex;
        }

        /// <summary>
        /// Returns the first navigator node tagged with a Website of this id, or null.
        /// </summary>
        private TreeNode FindWebsiteTreeNode(int webId)
        {
            foreach (TreeNode treeNode in _formMapConfigure.Navigator.Navigator.AllNodes)
            {
                if (treeNode.Tag != null
                    && treeNode.Tag is Website
                    && (treeNode.Tag as Website).Id == webId)
                {
                    return treeNode;
                }
            }

            return null;
        }
    }
}
