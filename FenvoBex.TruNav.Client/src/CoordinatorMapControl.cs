/*
 * Connects map markers (cameras, access control panels, doors, alarm outputs and device digital
 * outputs) to handlers that send door commands, trigger outputs, open dialogs and highlight
 * related markers, and turns incoming notifications into marker state. Assigning MapControl
 * subscribes the handlers for the markers that control holds at that moment, so it must be set
 * before any marker event can reach this class. Most lookups reach past MapControl into the shared
 * Builder objects: the viewer's Maps or MapsSelected, plus the map of
 * Builder.CoordinatorFormMapConfigure, which is appended after the viewer maps. Holding Alt on
 * mouse-down highlights a marker's related markers, and the matching mouse-up clears them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Its handlers are mostly virtual or protected, so a derived class can replace the door, panel
    /// and camera behaviour while keeping the binding logic.
    /// </summary>
    public class CoordinatorMapControl
    {
        #region properties

        /// <summary>
        /// The map whose markers get handlers on assignment; the edit-mode branches of the
        /// highlight methods also read their candidate markers from here.
        /// </summary>
        private MapControl _mapControl;

        public virtual MapControl MapControl
        {
            get { return _mapControl; }
            // Assigning through the property is what binds the handlers; writing the field
            // directly would leave the markers unbound.
            set { SetMapControl(value); }
        }

        /// <summary>
        /// Stores the control first and then binds, because BindMarkerEventHandlers reads the
        /// markers back through the MapControl property.
        /// </summary>
        private void SetMapControl(MapControl value)
        {
            _mapControl = value;

            // A null value fails here, since MapControl.Markers is read on a null reference.
            BindMarkerEventHandlers();
        }

        #endregion

        #region build and bind

        /// <summary>
        /// Subscribes only the markers present now; a marker added to the map later needs its own
        /// BindEventHandlersMarker call.
        /// </summary>
        protected void BindMarkerEventHandlers()
        {
            foreach (var marker in MapControl.Markers)
            {
                BindEventHandlersMarker(marker);
            }
        }

        /// <summary>
        /// Dispatches on runtime type, and the first matching test wins. A marker of any other type
        /// gets no handlers at all.
        /// </summary>
        protected void BindEventHandlersMarker(Marker marker)
        {
            if (marker is MarkerCamera)
            {
                BindEventHandlersMarkerCamera(marker as MarkerCamera);
            }
            else if (marker is MarkerPanel)
            {
                BindEventHandlersMarkerPanel(marker as MarkerPanel);
            }
            else if (marker is MarkerDoor)
            {
                BindEventHandlersMarkerDoor(marker as MarkerDoor);
            }
            else if (marker is MarkerAlarmOutput)
            {
                BindEventHandlersMarkerAlarmOutput(marker as MarkerAlarmOutput);
            }
            else if (marker is MarkerDeviceDigitalOutput)
            {
                BindEventHandlersMarkerDeviceDigitalOutput(marker as MarkerDeviceDigitalOutput);
            }
        }

        /// <summary>
        /// Resolves the store's door from the marker's parent id and door id, then shows that
        /// door's activity in a modal dialog with no owner window.
        /// </summary>
        private void Door_ShowRecentActivity(MarkerDoor marker)
        {
            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(marker.ParrentId, marker.DoorId);
            var form = new FormRecentActivity(door);
            form.ShowDialog();
        }

        /// <summary>
        /// Deletes through the marker's own Map, which need not be the MapControl held by this
        /// class.
        /// </summary>
        protected virtual void MapControl_MapMarkerDeleteRequested(Marker marker)
        {
            marker.Map.MarkerDelete(marker);
        }

        /// <summary>
        /// Offers the cameras placed on this map for linking to the door. On OK the door's
        /// LinkedCameras is replaced by the ids chosen in the dialog; on cancel it stays as it was.
        /// </summary>
        private void Marker_DoorLinkCameras(MarkerDoor marker)
        {
            var cameras = new List<Camera>();

            // A camera marker whose id has no entry in the data store is left out. Two markers for
            // one camera add that camera twice.
            foreach (var camMarker in MapControl.Cameras)
            {
                Camera cam = Builder.CoordinatorDataStore.CameraGet(camMarker.CameraId);
                if (cam != null)
                {
                    cameras.Add(cam);
                }
            }

            var form = new FormLinkedCameras(marker);
            // Subscribed before the dialog opens, so ticking a camera in the dialog highlights its
            // markers on the map straight away.
            form.CameraSelected += Form_CameraSelected;
            form.Cameras = cameras;
            if (form.ShowDialog(Builder.FormMain) == DialogResult.OK)
            {
                cameras = form.Cameras;
                // The list is cleared and refilled, so confirming with no cameras chosen unlinks
                // every camera from the door.
                marker.LinkedCameras.Clear();
                foreach (var cam in cameras)
                {
                    marker.LinkedCameras.Add(cam.Id);
                }
            }

            // Runs whichever button closed the dialog and removes the highlights
            // Form_CameraSelected left on this map's camera markers.
            foreach (var camMarker in MapControl.Cameras)
            {
                camMarker.Highlighted = false;
            }
        }

        /// <summary>
        /// Called by the link dialog for each toggle. It highlights or clears every camera marker
        /// on this map whose CameraId matches, not only the first one.
        /// </summary>
        private void Form_CameraSelected(Camera camera, bool isSelected)
        {
            foreach (var camMarker in MapControl.Cameras)
            {
                if (camMarker.CameraId == camera.Id)
                {
                    camMarker.HighlightColor = Color.DarkOrange;
                    camMarker.Highlighted = isSelected;
                }
            }
        }

        #endregion

        #region Door Markers

        /// <summary>
        /// Builds a new list on every get: the door markers of each viewer map, then those of the
        /// configure form's map. A marker held by both sources appears twice.
        /// </summary>
        public List<MarkerDoor> AllDoorMarkers
        {
            get
            {
                var allMarkers = new List<MarkerDoor>();

                foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
                {
                    var markers = mapControl.AccessControlDoors;
                    allMarkers.AddRange(markers);
                }

                var doorMarkers = Builder.CoordinatorFormMapConfigure.MapControl.AccessControlDoors;
                allMarkers.AddRange(doorMarkers);
                return allMarkers;
            }
        }

        /// <summary>
        /// Gathers at most one marker per viewer map, because GetAccessControlDoor returns a single
        /// marker, plus at most one from the configure map. Maps that lack the door add nothing, so
        /// the result may be empty.
        /// </summary>
        public List<MarkerDoor> GetDoorMarkers(int doorId)
        {
            var allMarkers = new List<MarkerDoor>();

            foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
            {
                MarkerDoor marker = mapControl.GetAccessControlDoor(doorId);
                if (marker != null)
                {
                    allMarkers.Add(marker);
                }
            }

            MarkerDoor markerMapConfigure = Builder.CoordinatorFormMapConfigure.MapControl.GetAccessControlDoor(doorId);
            if (markerMapConfigure != null)
            {
                allMarkers.Add(markerMapConfigure);
            }

            return allMarkers;
        }

        /// <summary>
        /// Each menu action and mouse event of a door marker is routed to a handler here. The mouse
        /// handlers are virtual, so a subclass can change highlighting.
        /// </summary>
        protected virtual void BindEventHandlersMarkerDoor(MarkerDoor marker)
        {
            marker.DoorContextMenuOpening += Door_ContextMenuOpening;
            marker.DoorOpen += Door_Open;
            marker.DoorUnlock += Door_Unlock;
            marker.DoorReinstate += Door_Reinstate;
            marker.DoorLockOut += Door_LockOut;
            marker.DoorSecure += Door_Secure;
            marker.DoorShowRecentActivity += Door_ShowRecentActivity;
            marker.DoorLinkCameras += Marker_DoorLinkCameras;

            marker.MarkerMouseDown += Door_MarkerMouseDown;
            marker.MarkerMouseUp += Door_MarkerMouseUp;
            marker.MarkerClicked += Door_MarkerClicked;
        }

        /// <summary>
        /// The test is an exact equality with Keys.Alt, so Alt combined with Shift or Ctrl does not
        /// highlight. Every camera marker is cleared first, so only the cameras linked to this door
        /// stay lit.
        /// </summary>
        protected virtual void Door_MarkerMouseDown(Marker marker, MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Alt)
            {
                var camMarkers = AllCameraMarkers;

                AllCameraMarkersHighlight(camMarkers, false);

                HighlightPanelOnMap(marker as MarkerDoor, true);
            }
        }


        /// <summary>
        /// Clears with no Alt check, so releasing the button always undoes what the Alt mouse-down
        /// lit.
        /// </summary>
        protected virtual void Door_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            HighlightPanelOnMap(marker as MarkerDoor, false);
        }

        /// <summary>
        /// The panel is found through the store's door record (door.Panel.Id), not through the
        /// marker's ParrentId. Panel markers come from the selected viewer maps plus the configure
        /// map, and camera markers come from the door's linked cameras.
        /// </summary>
        protected virtual void HighlightPanelOnMap(MarkerDoor marker, bool doHighlight)
        {
            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(marker.ParrentId, marker.DoorId);
            // A marker whose door is no longer in the store highlights nothing.
            if (door == null)
            {
                return;
            }

            var panel = Builder.CoordinatorDataStore.AccessControlPanelGet(door.Panel.Id);
            var markers = GetMarkerPanels(panel.Id);

            foreach (var markerPanel in markers)
            {
                markerPanel.HighlightColor = Color.DarkOrange;
                markerPanel.Highlighted = doHighlight;
            }

            // Linked cameras get the same colour and flag as the panel, so the panel and its
            // cameras light up and clear together.
            var markerCam = GetAllCameraMarkersForHighLightedDoor(marker);
            foreach (var camMarker in markerCam)
            {
                camMarker.HighlightColor = Color.DarkOrange;
                camMarker.Highlighted = doHighlight;
            }
        }

        /// <summary>
        /// Overridable hook; the base class does nothing on a click.
        /// </summary>
        protected virtual void Door_MarkerClicked(Marker marker)
        {
        }

        protected void Door_ContextMenuOpening(MarkerDoor marker)
        {
        }

        /// <summary>
        /// The marker is set to Opening before the store lookup. If the door is missing the marker
        /// keeps Opening, no command is sent and the icon is not refreshed.
        /// </summary>
        private void Door_Open(MarkerDoor markerDoor)
        {
            markerDoor.State = AccessConntrolDoorState.Opening;

            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(markerDoor.ParrentId, markerDoor.DoorId);
            if (door == null)
            {
                return;
            }

            // Sends the command first, then refreshes the icon so it reflects the state set above.
            Builder.CoordinatorAccessControl.DoorOpen(door);
            markerDoor.UpdateIconStatus();
        }

        /// <summary>
        /// Unlock uses the same Opening marker state as Open; only the command sent to access
        /// control differs.
        /// </summary>
        private void Door_Unlock(MarkerDoor markerDoor)
        {
            markerDoor.State = AccessConntrolDoorState.Opening;

            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(markerDoor.ParrentId, markerDoor.DoorId);
            if (door == null)
            {
                return;
            }

            Builder.CoordinatorAccessControl.DoorUnlock(door);
            markerDoor.UpdateIconStatus();
        }

        /// <summary>
        /// Sets LockOut on the marker, then sends the lockout command if the door resolves.
        /// </summary>
        private void Door_LockOut(MarkerDoor markerDoor)
        {
            markerDoor.State = AccessConntrolDoorState.LockOut;

            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(markerDoor.ParrentId, markerDoor.DoorId);
            if (door == null)
            {
                return;
            }

            Builder.CoordinatorAccessControl.DoorLockOut(door);
            markerDoor.UpdateIconStatus();
        }


        /// <summary>
        /// Reinstate sets the marker to Locked here, while the panel-wide reinstate below restores
        /// each door's DefaultState.
        /// </summary>
        private void Door_Reinstate(MarkerDoor markerDoor)
        {
            markerDoor.State = AccessConntrolDoorState.Locked;

            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(markerDoor.ParrentId, markerDoor.DoorId);
            if (door == null)
            {
                return;
            }
            Builder.CoordinatorAccessControl.DoorReinstate(door);
            markerDoor.UpdateIconStatus();
        }

        /// <summary>
        /// Secure and Reinstate leave the marker in the same Locked state and differ only in the
        /// command sent.
        /// </summary>
        private void Door_Secure(MarkerDoor markerDoor)
        {
            markerDoor.State = AccessConntrolDoorState.Locked;

            var door = Builder.CoordinatorDataStore.AccessControlDoorGet(markerDoor.ParrentId, markerDoor.DoorId);
            if (door == null)
            {
                return;
            }
            Builder.CoordinatorAccessControl.DoorSecure(door);
            markerDoor.UpdateIconStatus();
        }

        /// <summary>
        /// Public entry that sets the marker's state directly, with no store lookup and no command.
        /// </summary>
        public void Door_StateChanged(MarkerDoor marker, AccessConntrolDoorState state)
        {
            marker.State = state;
        }


        /// <summary>
        /// Mirrors an Open command for one door onto every marker of that door id, on the viewer
        /// maps and the configure map. A null door is ignored.
        /// </summary>
        public void DoorOpen(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }
            var dorMarkers = GetDoorMarkers(door.Id);
            foreach (var marker in dorMarkers)
            {
                marker.State = AccessConntrolDoorState.Opening;
            }
        }

        /// <summary>
        /// Unlock is shown with the same Opening state as Open.
        /// </summary>
        public void DoorUnlock(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }
            var dorMarkers = GetDoorMarkers(door.Id);
            foreach (var marker in dorMarkers)
            {
                marker.State = AccessConntrolDoorState.Opening;
            }
        }

        /// <summary>
        /// Shows Locked on every marker of the door.
        /// </summary>
        public void DoorLock(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }
            var dorMarkers = GetDoorMarkers(door.Id);
            foreach (var marker in dorMarkers)
            {
                marker.State = AccessConntrolDoorState.Locked;
            }
        }

        /// <summary>
        /// Shows LockOut on every marker of the door.
        /// </summary>
        public void DoorLockOut(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }
            var dorMarkers = GetDoorMarkers(door.Id);
            foreach (var marker in dorMarkers)
            {
                marker.State = AccessConntrolDoorState.LockOut;
            }
        }

        /// <summary>
        /// Reinstate is shown as Locked, the same as DoorLock.
        /// </summary>
        public void DoorReinstate(AccessControlDoor door)
        {
            if (door == null)
            {
                return;
            }
            var dorMarkers = GetDoorMarkers(door.Id);
            foreach (var marker in dorMarkers)
            {
                marker.State = AccessConntrolDoorState.Locked;
            }
        }

        /// <summary>
        /// Unlike GetDoorMarkers, scans every marker on each viewer map, so several markers for one
        /// door on the same map are all returned. The configure map is not included.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForDoor(AccessControlDoor door)
        {
            var markers = new List<MarkerDoor>();
            foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
            {
                List<MarkerDoor> markersMapControl = GetAllDoorMarkersForDoor(door, mapControl);
                markers.AddRange(markersMapControl);
            }
            return markers;
        }

        /// <summary>
        /// Keeps only MarkerDoor instances whose DoorId equals the door's Id; the order of the
        /// map's Markers is kept.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForDoor(AccessControlDoor door, MapControl mapControl)
        {
            var markers = new List<MarkerDoor>();

            foreach (var mapMarker in mapControl.Markers)
            {
                var markerDoor = mapMarker as MarkerDoor;
                if (markerDoor == null)
                {
                    continue;
                }
                if (markerDoor.DoorId != door.Id)
                {
                    continue;
                }

                markers.Add(markerDoor);
            }
            return markers;
        }


        #endregion

        #region Panel Markers

        /// <summary>
        /// Binds the menu actions and mouse events of a panel marker; only the mouse-down handler
        /// is virtual.
        /// </summary>
        protected virtual void BindEventHandlersMarkerPanel(MarkerPanel marker)
        {
            marker.PanelContextMenuOpening += Panel_ContextMenuOpening;
            marker.PanelUnlockAllDoors += Panel_UnlockAllDoors;
            marker.PanelLockAllDoors += Panel_LockAllDoors;
            marker.PanelLockoutAllDoors += Panel_LockoutAllDoors;
            marker.PanelReinstateAllDoors += Panel_ReinstateAllDoors;
            marker.PanelShowRecentActivity += Panel_ShowRecentActivity;
            marker.PanelProperties += Panel_Properties;
            marker.PanelConfigure += Panel_Configure;

            marker.MarkerMouseDown += Panel_MarkerMouseDown;
            marker.MarkerMouseUp += Panel_MarkerMouseUp;
            marker.MarkerClicked += Panel_MarkerClicked;
        }

        /// <summary>
        /// Checks only this MapControl and returns true at the first panel marker with a matching
        /// PanelId. A null panel throws when its Id is read.
        /// </summary>
        protected bool MapContainsPanel(AccessControlPanel panel)
        {
            foreach (Marker marker in MapControl.Markers)
            {
                MarkerPanel markerPanel = marker as MarkerPanel;
                if (markerPanel == null)
                {
                    continue;
                }
                if (markerPanel.PanelId != panel.Id)
                {
                    continue;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans only the viewer's selected maps, plus the configure map, unlike the door and
        /// camera collectors that scan every viewer map.
        /// </summary>
        protected List<MarkerPanel> GetMarkerPanels(int panelId)
        {
            List<MarkerPanel> markers = new List<MarkerPanel>();

            foreach (MapControl mapControl in Builder.CoordinatorViewer.MapsSelected)
            {
                List<MarkerPanel> markersMapControl = GetMarkerPanels(panelId, mapControl);
                markers.AddRange(markersMapControl);
            }

            List<MarkerPanel> markersMapConfigure = GetMarkerPanels(panelId, Builder.CoordinatorFormMapConfigure.MapControl);
            markers.AddRange(markersMapConfigure);

            return markers;
        }

        /// <summary>
        /// Keeps every panel marker with the given PanelId, so duplicates on one map are all
        /// returned.
        /// </summary>
        private List<MarkerPanel> GetMarkerPanels(int panelId, MapControl mapControl)
        {
            List<MarkerPanel> markers = new List<MarkerPanel>();

            foreach (Marker marker in mapControl.Markers)
            {
                MarkerPanel markerPanel = marker as MarkerPanel;
                if (markerPanel != null)
                {
                    if (markerPanel.PanelId == panelId)
                    {
                        markers.Add(markerPanel);
                    }
                }
            }

            return markers;
        }

        /// <summary>
        /// With Alt held, lights up the panel's door markers and the cameras linked to those doors.
        /// </summary>
        protected virtual void Panel_MarkerMouseDown(Marker marker, MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Alt)
            {
                HighlightDoors(marker as MarkerPanel, true);
            }
        }

        /// <summary>
        /// Clears with no Alt check so the mouse-up always undoes the Alt mouse-down.
        /// </summary>
        private void Panel_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            HighlightDoors(marker as MarkerPanel, false);
        }

        /// <summary>
        /// A null result means the panel id is not in the data store, and nothing is changed then.
        /// </summary>
        private void HighlightDoors(MarkerPanel markerPanel, bool doHighlight)
        {
            var doors = GetAllDoorMarkersForHighlightedPanel(markerPanel.PanelId);
            if (doors == null)
            {
                return;
            }

            foreach (var door in doors)
            {
                door.HighlightColor = Color.DarkOrange;
                door.Highlighted = doHighlight;

                // For each door, its linked camera markers get the same flag as the door, so the
                // whole panel-to-door-to-camera chain changes together.
                var camsMarkers = GetAllCameraMarkersForHighLightedDoor(door);
                foreach (var camMarker in camsMarkers)
                {
                    camMarker.HighlightColor = Color.DarkOrange;
                    camMarker.Highlighted = doHighlight;
                }
            }
        }

        private void Panel_MarkerClicked(Marker marker)
        {
        }

        private void Panel_ContextMenuOpening(MarkerPanel marker)
        {
        }

        /// <summary>
        /// Changes only the marker states of the panel's doors on every viewer map and the
        /// configure map; no command goes to access control here.
        /// </summary>
        private void Panel_UnlockAllDoors(MarkerPanel markerPanel)
        {
            List<MarkerDoor> doors = GetAllDoorMarkersForPanel(markerPanel.PanelId);
            foreach (var door in doors)
            {
                door.State = AccessConntrolDoorState.Opening;
            }
        }

        private void Panel_LockAllDoors(MarkerPanel markerPanel)
        {
            List<MarkerDoor> doors = GetAllDoorMarkersForPanel(markerPanel.PanelId);
            foreach (var door in doors)
            {
                door.State = AccessConntrolDoorState.Locked;
            }
        }

        private void Panel_LockoutAllDoors(MarkerPanel markerPanel)
        {
            List<MarkerDoor> doors = GetAllDoorMarkersForPanel(markerPanel.PanelId);
            foreach (var door in doors)
            {
                door.State = AccessConntrolDoorState.LockOut;
            }
        }

        private void Panel_ReinstateAllDoors(MarkerPanel markerPanel)
        {
            List<MarkerDoor> doors = GetAllDoorMarkersForPanel(markerPanel.PanelId);
            foreach (var door in doors)
            {
                // Each door goes back to its own DefaultState, not to a fixed Locked state.
                door.State = door.DefaultState;
            }
        }

        /// <summary>
        /// Resolves the panel from the store by the marker's PanelId and shows its recent activity
        /// in a modal dialog.
        /// </summary>
        private void Panel_ShowRecentActivity(MarkerPanel markerPanel)
        {
            var panel = Builder.CoordinatorDataStore.AccessControlPanelGet(markerPanel.PanelId);
            var form = new FormRecentActivity(panel);
            form.ShowDialog();
        }

        /// <summary>
        /// Fills the dialog from the stored panel. Only on OK are the values copied back and saved
        /// with AccessControlPanelUpdate; cancelling leaves the panel as it was.
        /// </summary>
        private void Panel_Properties(MarkerPanel markerPanel)
        {
            AccessControlPanel panel = Builder.CoordinatorDataStore.AccessControlPanelGet(markerPanel.PanelId);
            if (panel == null)
            {
                return;
            }

            var form = new FormAccessControlPanelProperties();
            // The panel type is fixed to Q7 in both directions, so editing always leaves the
            // stored type as Q7.
            form.PanelType = AccessControlPanelType.Q7;
            form.PanelTitle = panel.Title;
            form.PanelAddress = panel.Address;
            form.PanelPort = panel.Port;
            form.UserName = panel.UserName;
            form.Password = panel.Password;
            form.UseSSL = panel.UseSSL;
            DialogResult result = form.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

            panel.Type = AccessControlPanelType.Q7;
            panel.Title = form.PanelTitle;
            panel.Address = form.PanelAddress;
            panel.Port = form.PanelPort;
            panel.UserName = form.UserName;
            panel.Password = form.Password;
            panel.UseSSL = form.UseSSL;
            Builder.CoordinatorDataStore.AccessControlPanelUpdate(panel);
        }

        /// <summary>
        /// Opens the panel's web page in a modal browser form whose title is "Title at
        /// Address:Port".
        /// </summary>
        private void Panel_Configure(MarkerPanel markerPanel)
        {
            AccessControlPanel panel = Builder.CoordinatorDataStore.AccessControlPanelGet(markerPanel.PanelId);
            if (panel == null)
            {
                return;
            }

            FormWebBrowser form = new FormWebBrowser();
            form.Text = string.Format("{0} at {1}:{2}", panel.Title, panel.Address, panel.Port);
            // UseSSL picks the scheme, so the address becomes https or http followed by
            // Address:Port.
            if (panel.UseSSL)
            {
                form.Uri = string.Format("https://{0}:{1}", panel.Address, panel.Port);
            }
            else
            {
                form.Uri = string.Format("http://{0}:{1}", panel.Address, panel.Port);
            }

            form.ShowDialog();
        }

        /// <summary>
        /// Renames the marker's Text only; the stored panel title is left unchanged.
        /// </summary>
        private void Panel_Rename(MarkerPanel markerPanel)
        {
            FormMapMarkerRename form = new FormMapMarkerRename();
            form.OldTitle = markerPanel.Text;
            DialogResult result = form.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

            markerPanel.Text = form.NewTitle;
        }

        #endregion

        #region doors for Panel

        /// <summary>
        /// Returns null when the panel id is not in the store, and callers must check for that.
        /// Otherwise searches the selected viewer maps plus the configure map.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForHighlightedPanel(int panelId)
        {
            var panel = Builder.CoordinatorDataStore.AccessControlPanelGet(panelId);
            if (panel == null)
            {
                return null;
            }

            return GetAllDoorMarkersForHighlightedPanel(panel);
        }

        /// <summary>
        /// Used for highlighting, so only the selected maps are searched, in contrast with
        /// GetAllDoorMarkersForPanel, which searches all viewer maps.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForHighlightedPanel(AccessControlPanel panel)
        {
            List<MarkerDoor> markers = new List<MarkerDoor>();

            foreach (MapControl mapControl in Builder.CoordinatorViewer.MapsSelected)
            {
                var markersMapControl = GetAllDoorMarkersForPanel(panel, mapControl);
                markers.AddRange(markersMapControl);
            }

            var markersMapConfigure = GetAllDoorMarkersForPanel(panel, Builder.CoordinatorFormMapConfigure.MapControl);
            markers.AddRange(markersMapConfigure);

            return markers;
        }

        /// <summary>
        /// Also returns null for an unknown panel id, and searches every viewer map plus the
        /// configure map.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForPanel(int panelId)
        {
            AccessControlPanel panel = Builder.CoordinatorDataStore.AccessControlPanelGet(panelId);
            if (panel == null)
            {
                return null;
            }

            return GetAllDoorMarkersForPanel(panel);
        }

        private List<MarkerDoor> GetAllDoorMarkersForPanel(AccessControlPanel panel)
        {
            List<MarkerDoor> markers = new List<MarkerDoor>();

            foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
            {
                List<MarkerDoor> markersMapControl = GetAllDoorMarkersForPanel(panel, mapControl);
                markers.AddRange(markersMapControl);
            }

            List<MarkerDoor> markersMapConfigure = GetAllDoorMarkersForPanel(panel, Builder.CoordinatorFormMapConfigure.MapControl);
            markers.AddRange(markersMapConfigure);

            return markers;
        }

        /// <summary>
        /// If the panel lists its doors, a marker matches through HasDoor with its DoorId. Only
        /// when that list is empty does it match on ParrentId equal to the panel id; for example,
        /// with no doors listed and panel id 7, the door markers whose ParrentId is 7 are returned.
        /// </summary>
        private List<MarkerDoor> GetAllDoorMarkersForPanel(AccessControlPanel panel, MapControl mapControl)
        {
            var markers = new List<MarkerDoor>();

            foreach (var marker in mapControl.Markers)
            {
                var markerDoor = marker as MarkerDoor;
                if (markerDoor == null)
                {
                    continue;
                }
                
                if (panel.Doors.Count > 0)
                {
                    if (panel.HasDoor(markerDoor.DoorId))
                    {
                        markers.Add(markerDoor);
                    }
                }
                else 
                if (panel.Id == markerDoor.ParrentId)
                {
                    markers.Add(markerDoor);
                }
            }

            return markers;
        }

        #endregion

        #region Alarm Out Markers

        /// <summary>
        /// Device digital output markers react only to mouse-up, with no Alt check.
        /// </summary>
        private void BindEventHandlersMarkerDeviceDigitalOutput(MarkerDeviceDigitalOutput marker)
        {
           marker.MarkerMouseUp += MarkerDeviceDigitalOutput_MarkerMouseUp;
        }

        /// <summary>
        /// Every release highlights the device's output markers; nothing clears them on a later
        /// mouse event except another highlight pass.
        /// </summary>
        private void MarkerDeviceDigitalOutput_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            MarkerDeviceDigitalOutputsHighlightOnMap(marker as MarkerDeviceDigitalOutput, true);
        }

        /// <summary>
        /// Lights the digital output markers of the same device and clears the other digital
        /// output, alarm output and camera markers. In edit mode only this MapControl is searched;
        /// otherwise all viewer maps are, and a match also needs the same Text.
        /// </summary>
        private void MarkerDeviceDigitalOutputsHighlightOnMap(MarkerDeviceDigitalOutput markerDeviceDigitalOutput, bool doHighlight)
        {
            List<MarkerDeviceDigitalOutput> markersDeviceDigitalOutputsSelected = null;
            List<MarkerDeviceDigitalOutput> markersDeviceDigitalOutputsNotSelected = null;
            List<MarkerAlarmOutput> markersAlarmOutputsAll = null;
            List<MarkerCamera> markersCameraAll = null;

            if (MapControl.IsEdit)
            {
                markersDeviceDigitalOutputsSelected = MapControl.MarkerDeviceDigitalOutputs
                                                                .Where(x => x.DeviceId == markerDeviceDigitalOutput.DeviceId)
                                                                .ToList();

                // Except compares by equality and also drops duplicates, so the unselected list
                // holds each remaining marker once.
                markersDeviceDigitalOutputsNotSelected = MapControl.MarkerDeviceDigitalOutputs
                                                                   .Except(markersDeviceDigitalOutputsSelected)
                                                                   .ToList();

                markersAlarmOutputsAll = MapControl.MarkerAlarmOutputs;
                markersCameraAll = MapControl.Cameras.ToList();
            }
            else
            {
                // First holds every digital output marker of the viewer maps and is narrowed
                // below, once the selected set is known.
                markersDeviceDigitalOutputsNotSelected = Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerDeviceDigitalOutputs).ToList();
                markersDeviceDigitalOutputsSelected = Builder.CoordinatorViewer.Maps
                                                            .SelectMany(x => x.MarkerDeviceDigitalOutputs)
                                                            .Where(x => x.DeviceId == markerDeviceDigitalOutput.DeviceId)
                                                            .Where(x => x.Text == markerDeviceDigitalOutput.Text)
                                                            .ToList();

                markersDeviceDigitalOutputsNotSelected = markersDeviceDigitalOutputsNotSelected.Except(markersDeviceDigitalOutputsSelected)
                                                                                              .ToList();

                markersAlarmOutputsAll = Builder.CoordinatorViewer.Maps
                                                .SelectMany(x => x.MarkerAlarmOutputs)
                                                .ToList();

                markersCameraAll = Builder.CoordinatorViewer.Maps.SelectMany(x => x.Cameras).ToList();
            }

            // The two sets are disjoint, so the clear and the highlight can run in either order
            // without overwriting each other.
            AllDeviceDigitalOutputMarkersHighlight(markersDeviceDigitalOutputsNotSelected, false);
            AllDeviceDigitalOutputMarkersHighlight(markersDeviceDigitalOutputsSelected, true);
            AllAlarmMarkersHighlight(markersAlarmOutputsAll, false);
            AllCameraMarkersHighlight(markersCameraAll, false);
        }

        /// <summary>
        /// Sets the highlight on every marker in the list through SetMarkerColor, which skips null
        /// entries.
        /// </summary>
        private void AllDeviceDigitalOutputMarkersHighlight(List<MarkerDeviceDigitalOutput> ditalOutputs, bool doHighlight)
        {
            foreach (var marker in ditalOutputs)
            {
                SetMarkerColor(marker, doHighlight);
            }
        }

        /// <summary>
        /// Triggers the device-level output that the marker stands for. It stops silently if the
        /// device is unknown, the user lacks permission or no output matches, and shows a message
        /// if the device is offline.
        /// </summary>
        public void TriggerDeviceAlarmOutput(MarkerDeviceDigitalOutput marker)
        {
            var device = Builder.CoordinatorDataStore.DeviceGetByDeviceId(marker.DeviceId);
            if (device == null)
            {
                return;
            }

            if (!device.IsConnected)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.DeviceOffline));
                return;
            }

            if (!Builder.CoordinatorNavigator.UserHasTriggerOutputsPermission(device))
            {
                return;
            }

            // The HAL is asked to load the outputs only when none are known yet; a list that is
            // already filled is used as it stands.
            if (device.DigitalOutputs.Count == 0)
            {
                Builder.CoordinatorHal.UpdateDigitalAlarmIO(device);
            }

            // Matches the marker's output number and only an output whose CameraSlot is -1.
            // TriggerAlarmOutput instead matches the marker's own CameraSlot.
            var output =  device.DigitalOutputs.FirstOrDefault(x => x.Number == marker.DigitalOutputNumber && x.CameraSlot == -1); 
            if (output == null)
            {
                return;
            }

            // The navigator performs the trigger, and then its digital output form is told so its
            // status display follows.
            Builder.CoordinatorNavigator.FormDigitalOutput_DigitalOutputTriggered(device, output);
            Builder.CoordinatorNavigator._formDigitalOutput.UpdateFormDigitalOutputStatus(output);

            UpdateAllMapsMarkerAlarmOutputs(output, device);
        }

        /// <summary>
        /// Sets TriggerState on every matching digital output marker of the viewer maps: Set when
        /// the output is triggered, Initial otherwise. The configure map's markers are not updated.
        /// </summary>
        private void UpdateAllMapsMarkerAlarmOutputs(DigitalOutput output, Device device)
        {
            foreach (var markerAlarm in Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerDeviceDigitalOutputs).ToList().FindAll(x=>x.DigitalOutputNumber == output.Number && x.DeviceId == device.Id).ToList())
            {
                markerAlarm.TriggerState = output.IsTriggered ? MarkerDeviceDigitalOutput.AlarmTriggerState.Set : MarkerDeviceDigitalOutput.AlarmTriggerState.Initial;
            }
        }

        /// <summary>
        /// Alarm output markers react only to mouse-up, with no Alt check.
        /// </summary>
        private void BindEventHandlersMarkerAlarmOutput(MarkerAlarmOutput marker)
        {
            marker.MarkerMouseUp += MarkerAlarmOutput_MarkerMouseUp;
        }



        private void MarkerAlarmOutput_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            MarkerAlarmOutputsHighlightOnMap(marker as MarkerAlarmOutput, true);
        }



        /// <summary>
        /// Lights the camera markers with the alarm output's CameraId and clears all other camera
        /// markers plus every alarm output and digital output marker. Edit mode limits this to this
        /// MapControl; otherwise all viewer maps are searched.
        /// </summary>
        private void MarkerAlarmOutputsHighlightOnMap(MarkerAlarmOutput markerAlarm, bool doHighlight)
        {
            var camMarker = MapControl.GetCamera(markerAlarm.CameraId);

            List<MarkerCamera> markersCamSelected = null;
            List<MarkerCamera> markersCamNotSelected = null;
            List<MarkerAlarmOutput> markersAlarmOutputsAll = null;
            List<MarkerDeviceDigitalOutput> markersDeviceDigitalOutputsAll = null;

            if (MapControl.IsEdit)
            {
                markersCamSelected = MapControl.Cameras.Where(x => x.CameraId == markerAlarm.CameraId).ToList();
                markersCamNotSelected = MapControl.Cameras.Except(markersCamSelected).ToList();
                markersAlarmOutputsAll = MapControl.MarkerAlarmOutputs;
                markersDeviceDigitalOutputsAll = MapControl.MarkerDeviceDigitalOutputs.ToList();
            }
            else
            {
                markersCamSelected = Builder.CoordinatorViewer.Maps.SelectMany(x => x.Cameras).Where(x => x.CameraId == markerAlarm.CameraId).ToList();
                markersCamNotSelected = Builder.CoordinatorViewer.Maps.SelectMany(x => x.Cameras).Except(markersCamSelected).ToList();
                markersAlarmOutputsAll = Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerAlarmOutputs).ToList();
                markersDeviceDigitalOutputsAll = Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerDeviceDigitalOutputs).ToList();
            }

            // Selected cameras are set first and the rest cleared after; the sets are disjoint, so
            // neither step undoes the other.
            AllCameraMarkersHighlight(markersCamSelected, true);

            AllCameraMarkersHighlight(markersCamNotSelected, false);
            AllAlarmMarkersHighlight(markersAlarmOutputsAll, false);
            AllDeviceDigitalOutputMarkersHighlight(markersDeviceDigitalOutputsAll, false);
        }

        private void AllAlarmMarkersHighlight(List<MarkerAlarmOutput> markers, bool doHighlight)
        {
            foreach (var marker in markers)
            {
                SetMarkerColor(marker, doHighlight);
            }
        }

        /// <summary>
        /// Null markers are skipped. The colour is set even when clearing, so the next highlight
        /// always shows DarkOrange.
        /// </summary>
        private void SetMarkerColor(Marker marker, bool doHighlight)
        {
            if (marker == null)
            {
                return;
            }

            marker.HighlightColor = Color.DarkOrange;
            marker.Highlighted = doHighlight;
        }

        /// <summary>
        /// Same flow as TriggerDeviceAlarmOutput, but the device comes from the camera, and the
        /// output must match the marker's output number and CameraSlot.
        /// </summary>
        public void TriggerAlarmOutput(MarkerAlarmOutput marker)
        {
            var camera = Builder.CoordinatorDataStore.CameraGet(marker.CameraId);
            if (camera == null)
            {
                return;
            }

            if (!camera.Device.IsConnected)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.DeviceOffline));
                return;
            }

            if (!Builder.CoordinatorNavigator.UserHasTriggerOutputsPermission(camera))
            {
                return;
            }

            // Outputs are loaded through the HAL only when the camera's device has none.
            if (camera.Device.DigitalOutputs.Count == 0)
            {
                Builder.CoordinatorHal.UpdateDigitalAlarmIO(camera.Device);
            }

            var output =  camera.Device.DigitalOutputs.FirstOrDefault(x => x.Number == marker.DigitalOutputNumber && x.CameraSlot == marker.CameraSlot);
            if (output == null)
            {
                return;
            }

            Builder.CoordinatorNavigator.FormDigitalOutput_DigitalOutputTriggered(camera.Device, output);
            Builder.CoordinatorNavigator._formDigitalOutput.UpdateFormDigitalOutputStatus(output);

            UpdateAllMapsMarkerAlarmOutputs(output, camera);
        }

        #endregion

        #region Camera Markers

        /// <summary>
        /// Subscribed before Camera_MarkerMouseUp, so on release this highlight runs first and the
        /// parent-clearing handler runs after it.
        /// </summary>
        private void AlarmOuputCamera_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            CameraMarkerHighlightOnMap(marker as MarkerCamera, true);
        }

        /// <summary>
        /// Returns at once when this MapControl's alarm output list is null, even though view mode
        /// would search other maps. Matching alarm outputs take doHighlight, all others are
        /// cleared, and every camera marker is cleared.
        /// </summary>
        private void CameraMarkerHighlightOnMap(MarkerCamera marker, bool doHighlight)
        {
            if (MapControl.MarkerAlarmOutputs == null)
            {
                return;
            }

            List<MarkerAlarmOutput> markersAlarmSelected = null;
            List<MarkerAlarmOutput> markersAlarmNotSelected = null;
            List<MarkerCamera> markersCamAll = null;

            // Edit mode looks only at this map; view mode gathers markers from all viewer maps.
            if (MapControl.IsEdit)
            {
                markersAlarmSelected = MapControl.MarkerAlarmOutputs.Where(x => x.CameraId == marker.CameraId).ToList();
                markersAlarmNotSelected = MapControl.MarkerAlarmOutputs.Except(markersAlarmSelected).ToList();
                markersCamAll = MapControl.Cameras;
            }
            else
            {
                markersAlarmSelected = Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerAlarmOutputs).Where(x => x.CameraId == marker.CameraId).ToList();
                markersAlarmNotSelected = Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerAlarmOutputs).Except(markersAlarmSelected).ToList();
                markersCamAll = Builder.CoordinatorViewer.Maps.SelectMany(x => x.Cameras).ToList();
            }

            AllAlarmMarkersHighlight(markersAlarmSelected, doHighlight);
            AllAlarmMarkersHighlight(markersAlarmNotSelected, false);
            AllCameraMarkersHighlight(markersCamAll, false);
        }

        private void AllCameraMarkersHighlight(List<MarkerCamera> cameras, bool doHighlight)
        {
            foreach (var cam in cameras)
            {
                SetMarkerColor(cam, doHighlight);
            }
        }

        /// <summary>
        /// Matches an alarm output marker on output number, CameraSlot and CameraId, then sets
        /// TriggerState to Set or Initial from output.IsTriggered. Only viewer maps are updated.
        /// </summary>
        private void UpdateAllMapsMarkerAlarmOutputs(DigitalOutput output, Camera camera)
        {
            foreach (var markerAlarm in Builder.CoordinatorViewer.Maps.SelectMany(x => x.MarkerAlarmOutputs).ToList().FindAll(x=>x.DigitalOutputNumber == output.Number && x.CameraSlot == output.CameraSlot && x.CameraId == camera.Id).ToList())
            {
                markerAlarm.TriggerState = output.IsTriggered ? MarkerAlarmOutput.AlarmTriggerState.Set : MarkerAlarmOutput.AlarmTriggerState.Initial;
            }
        }

        /// <summary>
        /// Shows or hides every alarm output marker for the camera on the given map. A null map or
        /// a map with no alarm outputs returns at once.
        /// </summary>
        public void ShowCameraDigitalOutputMarkers(MapControl map, int cameraId, bool showCameraAlarmMarkers)
        {
            if (map == null || map.MarkerAlarmOutputs.Count == 0)
            {
                return;
            }

            // A snapshot is taken with ToList before Show or Hide runs on each marker.
            foreach (var markerAlarm in map.MarkerAlarmOutputs.Where(m=>m.CameraId == cameraId).ToList())
            {
                if (showCameraAlarmMarkers)
                {
                    markerAlarm.Show();
                }
                else
                {
                    markerAlarm.Hide();
                }
            }
        }

        /// <summary>
        /// Builds a new list on every get: the camera markers of each viewer map followed by those
        /// of the configure map.
        /// </summary>
        public List<MarkerCamera> AllCameraMarkers
        {
            get
            {
                var allMarkers = new List<MarkerCamera>();

                foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
                {
                    var markers = mapControl.Cameras;
                    allMarkers.AddRange(markers);
                }

                var cameraMarkers = Builder.CoordinatorFormMapConfigure.MapControl.Cameras;
                allMarkers.AddRange(cameraMarkers);
                return allMarkers;
            }
        }

        /// <summary>
        /// At most one marker per viewer map, plus one from the configure map; the result is empty
        /// when no map holds the camera.
        /// </summary>
        public List<MarkerCamera> GetCameraMarkers(int cameraId)
        {
            var allMarkers = new List<MarkerCamera>();

            foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
            {
                MarkerCamera marker = mapControl.GetCamera(cameraId);
                if (marker != null)
                {
                    allMarkers.Add(marker);
                }
            }

            MarkerCamera markerMapConfigure = Builder.CoordinatorFormMapConfigure.MapControl.GetCamera(cameraId);
            if (markerMapConfigure != null)
            {
                allMarkers.Add(markerMapConfigure);
            }

            return allMarkers;
        }

        /// <summary>
        /// Two mouse-up handlers are attached, and they run in the order they were added.
        /// </summary>
        private void BindEventHandlersMarkerCamera(MarkerCamera marker)
        {
            marker.MarkerMouseUp += AlarmOuputCamera_MarkerMouseUp;

            marker.MarkerMouseUp += Camera_MarkerMouseUp;
            marker.MarkerMouseDown += Camera_MarkerMouseDown;
        }

        /// <summary>
        /// With exactly Alt held, lights the doors linked to this camera and those doors' panels.
        /// </summary>
        protected virtual void Camera_MarkerMouseDown(Marker marker, MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Alt)
            {
                HighlightCameraParentsOnMap(marker as MarkerCamera, true);
            }
        }

        /// <summary>
        /// Clears with no Alt check. It runs after AlarmOuputCamera_MarkerMouseUp, so only the door
        /// and panel highlights are cleared.
        /// </summary>
        protected virtual void Camera_MarkerMouseUp(Marker marker, MouseEventArgs e)
        {
            HighlightCameraParentsOnMap(marker as MarkerCamera, false);
        }

        /// <summary>
        /// Each door that links the camera is lit, and its ParrentId is used as the panel id for
        /// the panel highlight. HighlightPanelOnMap, by contrast, gets the panel from the store's
        /// door record.
        /// </summary>
        protected virtual void HighlightCameraParentsOnMap(MarkerCamera marker, bool doHighlight)
        {
            var markers = GetDoorsForHighlightCamera(marker.CameraId);

            foreach (var doorMarker in markers)
            {
                doorMarker.HighlightColor = Color.DarkOrange;
                doorMarker.Highlighted = doHighlight;

                HighlightPanelOfCamera(doorMarker.ParrentId, doHighlight);
            }
        }

        protected virtual void HighlightPanelOfCamera(int panelId , bool doHighlight)
        {
            var markers = GetMarkerPanels(panelId);
            foreach (var markerPanel in markers)
            {
                markerPanel.HighlightColor = Color.DarkOrange;
                markerPanel.Highlighted = doHighlight;
            }

        }


        /// <summary>
        /// Searches the selected viewer maps, then the configure map, for door markers whose
        /// LinkedCameras contain the id. A door present on both sources is returned twice.
        /// </summary>
        protected List<MarkerDoor> GetDoorsForHighlightCamera(int camId)
        {
            var markers = new List<MarkerDoor>();

            foreach (var mapControl in Builder.CoordinatorViewer.MapsSelected)
            {
                foreach (var door in mapControl.AccessControlDoors)
                {
                    if (door.LinkedCameras.Contains(camId))
                    {
                        markers.Add(door);
                    }
                }
            }

            foreach (var door in Builder.CoordinatorFormMapConfigure.MapControl.AccessControlDoors)
            {
                if (door.LinkedCameras.Contains(camId))
                {
                    markers.Add(door);
                }
            }
            return markers;
        }

        /// <summary>
        /// For each linked camera id, adds the first match from the selected viewer maps and the
        /// configure map's match. A camera placed on several selected maps is only lit on the first
        /// of them.
        /// </summary>
        public List<MarkerCamera> GetAllCameraMarkersForHighLightedDoor(MarkerDoor marker)
        {
            var markers = new List<MarkerCamera>();

            var linkedCameras = marker.LinkedCameras;

            foreach (var camId in linkedCameras)
            {
                MarkerCamera m = GetCameraMarkerForHightLightedDoor(camId);
                if (m != null)
                {
                    markers.Add(m);
                }

                MarkerCamera mapConfig = Builder.CoordinatorFormMapConfigure.MapControl.GetCamera(camId);
                if (mapConfig != null)
                {
                    markers.Add(mapConfig);
                }

            }
            return markers;
        }

        /// <summary>
        /// Returns the first selected map's marker for the camera, or null when no selected map has
        /// it.
        /// </summary>
        public MarkerCamera GetCameraMarkerForHightLightedDoor(int camId)
        {
            foreach (var mapControl in Builder.CoordinatorViewer.MapsSelected)
            {
                var marker = mapControl.GetCamera(camId);
                if (marker != null)
                {
                    return marker;
                }
            }

            return null;
        }

        /// <summary>
        /// Public notification entry point; every notification is routed through UpdateMarkers.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedNotification(Notification notification)
        {
            UpdateMarkers(notification);
        }

        /// <summary>
        /// Notifications are classified in the order video, access control, intrusion; a type in
        /// none of the three groups changes nothing.
        /// </summary>
        private void UpdateMarkers(Notification notification)
        {
            if (IsNotificationVideo(notification))
            {
                UpdateMarkersVideo(notification);
            }
            else if (IsNotificationAccessControl(notification))
            {
                UpdateMarkersAccessControl(notification);
            }
            else if (IsNotificationIntrusionDetection(notification))
            {
                UpdateMarkersIntrusionDetection(notification);
            }
        }

        /// <summary>
        /// Video covers connection loss, video loss, recording, motion and every Vca type; each one
        /// has a case in UpdateMarkersVideoCamera.
        /// </summary>
        private bool IsNotificationVideo(Notification notification)
        {
            switch (notification.Type)
            {
                case NotificationType.ConnectionLost:
                case NotificationType.VideoLossStarted:
                
                case NotificationType.RecordingStarted:
                case NotificationType.MotionDetected:

                case NotificationType.VcaTripWire:
                case NotificationType.VcaEnterArea:
                case NotificationType.VcaExitArea:
                case NotificationType.VcaLoitering:
                case NotificationType.VcaAppear:
                case NotificationType.VcaDisappear:
                case NotificationType.VcaDropped:
                case NotificationType.VcaPickedUp:
                case NotificationType.VcaCrowding:
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// DoorUnknown counts as access control, but UpdateMarkersAccessControlDoor has no case for
        /// it, so such a notification leaves the state as it is.
        /// </summary>
        private bool IsNotificationAccessControl(Notification notification)
        {
            switch (notification.Type)
            {
                case NotificationType.DoorOpening:
                case NotificationType.DoorOpen:
                case NotificationType.DoorClosing:
                case NotificationType.DoorLocked:
                case NotificationType.DoorLockout:
                case NotificationType.DoorUnknown:
                case NotificationType.DoorForcedOpen:
                case NotificationType.DoorHeldOpen:
                case NotificationType.DoorUnlocked:
                case NotificationType.DoorUnlocking:
                case NotificationType.DoorLocking:
                    return true;
            }

            return false;
        }

        private bool IsNotificationIntrusionDetection(Notification notification)
        {
            switch (notification.Type)
            {
                case NotificationType.IntrusionEngaging:
                case NotificationType.IntrusionDisengaging:
                case NotificationType.IntrusionReady:
                case NotificationType.IntrusionNotReady:
                case NotificationType.IntrusionReset:
                case NotificationType.IntrusionLockOut:
                case NotificationType.IntrusionForced:
                case NotificationType.IntrusionAlarm:
                case NotificationType.IntrusionTimeout:
                case NotificationType.IntrusionDoorSensorBlocked:
                case NotificationType.IntrusionMotionSensorBlocked:
                case NotificationType.IntrusionNoResponse:
                case NotificationType.IntrusionBypassOff:
                case NotificationType.IntrusionBypassOn:
                case NotificationType.IntrusionArea:
                case NotificationType.IntrusionFailed:
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Device-level notifications are skipped. The device is found by address or MAC address;
        /// if no device matches or the notification has no camera numbers, nothing is updated.
        /// </summary>
        private void UpdateMarkersVideo(Notification notification)
        {
            if (Builder.CoordinatorDataStore.IsDeviceNotification(notification))
            {
                return;
            }

            var device = Builder.CoordinatorDataStore.GetDeviceByAddressOrMacAddress(notification.DeviceAddress, notification.MacAddress);
            if (device == null)
            {
                return;
            }

            if (notification.CameraNumbers == null)
            {
                return;
            }

            // Each camera number is resolved on that device, and numbers with no camera are
            // skipped.
            foreach (int cameraNumber in notification.CameraNumbers)
            {
                Camera camera = Builder.CoordinatorDataStore.FindCamera(device, cameraNumber);
                if (camera != null)
                {
                    UpdateMarkersVideoCamera(notification, camera);
                }
            }
        }
        
        /// <summary>
        /// The markers come from the shared Builder.CoordinatorMapControl instance, not from this
        /// object, so the result is the same whichever instance gets the notification.
        /// </summary>
        private void UpdateMarkersVideoCamera(Notification notification, Camera camera)
        {
            foreach (MarkerCamera marker in Builder.CoordinatorMapControl.GetCameraMarkers(camera.Id))
            {
                UpdateMarkersVideoCamera(notification, marker);
            }
        }

        /// <summary>
        /// RecordingStarted is shown with AlarmDetected. Both ConnectionLost and VideoLossStarted
        /// show video loss, and every Vca type shares VcaDetected.
        /// </summary>
        private void UpdateMarkersVideoCamera(Notification notification, MarkerCamera marker)
        {
            switch (notification.Type)
            {
                case NotificationType.MotionDetected:
                    marker.MotionDetected();
                    break;
                case NotificationType.RecordingStarted:
                    marker.AlarmDetected();
                    break;
                case NotificationType.VcaTripWire:
                case NotificationType.VcaEnterArea:
                case NotificationType.VcaExitArea:
                case NotificationType.VcaLoitering:
                case NotificationType.VcaAppear:
                case NotificationType.VcaDisappear:
                case NotificationType.VcaDropped:
                case NotificationType.VcaPickedUp:
                case NotificationType.VcaCrowding:
                    marker.VcaDetected();
                    break;
                case NotificationType.ConnectionLost:
                case NotificationType.VideoLossStarted:
                    marker.VideolossDetected();
                    break;
            }
        }

        /// <summary>
        /// Notifications that are not NotificationAccessControl are ignored. The notification's
        /// DeviceId is the value compared against each marker's door id.
        /// </summary>
        private void UpdateMarkersAccessControl(Notification notification)
        {
            NotificationAccessControl notificationAccessControl = notification as NotificationAccessControl;
            if (notificationAccessControl == null)
            {
                return;
            }

            int deviceId = notificationAccessControl.DeviceId;

            foreach (var marker in Builder.CoordinatorMapControl.GetDoorMarkers(deviceId))
            {
                UpdateMarkersAccessControlDoor(notification, marker);
            }

        }

        /// <summary>
        /// Maps each door notification to one marker state. Types without a case, such as
        /// DoorUnknown, leave the state unchanged.
        /// </summary>
        private void UpdateMarkersAccessControlDoor(Notification notification, MarkerDoor marker)
        {
            switch (notification.Type)
            {
                case NotificationType.DoorForcedOpen:
                    marker.State = AccessConntrolDoorState.ForcedOpen;
                    break;
                case NotificationType.DoorHeldOpen:
                    marker.State = AccessConntrolDoorState.HeldOpen;
                    break;
                case NotificationType.DoorLocked:
                    marker.State = AccessConntrolDoorState.Locked;
                    break;
                case NotificationType.DoorLockout:
                    marker.State = AccessConntrolDoorState.LockOut;
                    break;
                case NotificationType.DoorOpen:
                    marker.State = AccessConntrolDoorState.Open;
                    break;
                case NotificationType.DoorClosing:
                    marker.State = AccessConntrolDoorState.Closing;
                    break;
                case NotificationType.DoorOpening:
                    marker.State = AccessConntrolDoorState.Opening;
                    break;
                case NotificationType.DoorUnlocked:
                    marker.State = AccessConntrolDoorState.Unlocked;
                    break;
                case NotificationType.DoorUnlocking:
                    marker.State = AccessConntrolDoorState.Unlocking;
                    break;
                case NotificationType.DoorLocking:
                    marker.State = AccessConntrolDoorState.Locking;
                    break;
            }
        }

        /// <summary>
        /// Intrusion notifications are classified but change no marker.
        /// </summary>
        private void UpdateMarkersIntrusionDetection(Notification notification)
        {
        }

        #endregion

    }
}
