/*
 * Manages map controls in viewer tiles: opening a map into a tile, reacting to clicks and marker
 * actions, keeping alarm output markers in step with device outputs, and closing maps. MapAdd
 * wires each MapControl event to the handlers here, marks the map open in the navigator and
 * selects the new control. Selection is shared with websites: clicking a map deselects every
 * website, and FireMapViewSelectionChanged runs after each change. Closing clears the tile and
 * marks the map closed; digital output polling stops once no map control remains.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using TruNavMap = FenvoBex.TruNav.Common.Map;


namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorViewer
    {
        public List<MapControl> Maps
        {
            get
            {
                return _tabbedViewer.Maps;
            }
        }

        /// <summary>
        /// Builds a new list on every read, so changing the returned list leaves Maps untouched.
        /// </summary>
        public List<MapControl> MapsSelected
        {
            get
            {
                List<MapControl> maps = new List<MapControl>();
                foreach (MapControl map in this.Maps)
                {
                    if (map.IsSelected)
                    {
                        maps.Add(map);
                    }
                }
                return maps;
            }
        }

        /// <summary>
        /// Grows the active viewer's layout to fit one more occupied tile before taking the next
        /// free one. If no free tile remains, the user is told the viewer is full and null is
        /// returned.
        /// </summary>
        public MapControl MapAdd(TruNavMap map)
        {
            AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);
            Tile tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);
            if (tile == null)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.MsgViewerFull), CoordinatorText.GetText(TextId.MsgUnableToLoadMap));
                return null;
            }
            return MapAdd(map, tile);
        }

        /// <summary>
        /// Returns null for a null map or tile. The new control is read-only and fills its tile,
        /// and it becomes both the selected map and the map control used by CoordinatorMapControl.
        /// </summary>
        public MapControl MapAdd(TruNavMap map, Tile tile)
        {
            if (map == null)
            {
                return null;
            }

            if (tile == null)
            {
                return null;
            }

            MapControl mapControl = new MapControl();
            mapControl.Clicked += Map_Clicked;
            mapControl.DoubleClicked += Map_DoubleClicked;
            mapControl.Closed += Map_Closed;
            mapControl.MarkerDoubleClicked += Map_MarkerDoubleClicked;
            mapControl.MapMarkerDeleteRequested += Map_MarkerDeleteRequested;
            mapControl.CtrlClicked += Map_CtrlClicked;
            mapControl.MapMouseUp += MapControl_MapMouseUp;
            mapControl.UpdateMarkerOutputStatus += MapControl_UpdateMarkerOutputStatus;
            mapControl.Map = map;
            mapControl.IsReadOnly = true;
            // The caption bar follows the user's video player caption setting.
            mapControl.CaptionBarDisplayMode = Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ? MapControl.CaptionBarMode.ShowAutomatically : MapControl.CaptionBarMode.AlwaysHide;
            tile.Map = mapControl;
            map.IsOpen = true;
            Builder.CoordinatorNavigator.MapUpdate(map);
            mapControl.Dock = DockStyle.Fill;
            mapControl.BorderColorSelected = Builder.LorreriaGreen;
            mapControl.BorderColorUnselected = System.Drawing.SystemColors.Control;
            mapControl.IsReadOnly = true;
            // Selecting the new control deselects all other maps and all websites.
            Map_Clicked(mapControl);

            Builder.CoordinatorMapControl.MapControl = mapControl;

            return mapControl;
        }

        /// <summary>
        /// Copies the state of the device's digital outputs onto the map's markers; devices without
        /// digital outputs are ignored.
        /// </summary>
        private void MapControl_UpdateMarkerOutputStatus(MapControl map, Hal.Device device)
        {
            if (device.DigitalOutputs.Count == 0)
            {
                return;
            }

            // Collects the distinct cameras of this device that have alarm output markers on the
            // map; each camera is added only once, by id.
            var cameraOutputs = new List<Camera>(); // Get a list of DO's assigned to specific cameras
            foreach (MarkerAlarmOutput output in map.MarkerAlarmOutputs)
            {
                var camera = Builder.CoordinatorDataStore.CameraGet(output.CameraId);
                if (camera != null && camera.Device.Id == device.Id)
                {
                    if (cameraOutputs.FirstOrDefault(c => c.Id == camera.Id) == null)
                    {
                        cameraOutputs.Add(camera);
                    }
                }
            }

            // Get a list of the DO's that are associated to the map item, but are assigned to the device
            var deviceOutputs = map.MarkerDeviceDigitalOutputs.Where(m => m.DeviceId == device.Id).ToList(); 
            
            foreach (var camera in cameraOutputs)
            {
                // The camera's markers for its slot are paired in order with the device outputs of
                // that slot. With three markers and two outputs, the first two markers take
                // outputs one and two, and the third keeps its old values.
                var matchedOutputs = map.MarkerAlarmOutputs.Where(x => x.CameraSlot == camera.Slot && x.CameraId == camera.Id).ToList();
                var digitalOutput = device.DigitalOutputs.Where(x => x.CameraSlot == camera.Slot).ToList();
                int count = 0;
                if (digitalOutput != null && digitalOutput.Count != 0)
                {
                    foreach (var output in matchedOutputs)
                    {
                        if (digitalOutput.Count < count + 1)
                            break;

                        output.DigitalOutputNumber = digitalOutput[count].Number;
                        output.CameraSlot = digitalOutput[count].CameraSlot;
                        output.TriggerState = digitalOutput[count].IsTriggered ? MarkerAlarmOutput.AlarmTriggerState.Triggered : MarkerAlarmOutput.AlarmTriggerState.Normal;
                        count++;
                    }
                }
            }

            // Device-level markers only match an output whose CameraSlot is -1 and whose number
            // equals the marker's; markers without a match keep their state.
            foreach (var marker in deviceOutputs)
            {
                var output = device.DigitalOutputs.FirstOrDefault(x => x.Number == marker.DigitalOutputNumber && x.CameraSlot == -1);
                if (output != null)
                {
                    marker.TriggerState = output.IsTriggered ? MarkerDeviceDigitalOutput.AlarmTriggerState.Triggered : MarkerDeviceDigitalOutput.AlarmTriggerState.Normal;
                }
            }
            return;
        }

        private void MapControl_MapMouseUp(MapControl map)
        {
            Tile tile = TileGet(map);
            Builder.CoordinatorViewer.ShowContextMenuForTile(tile);
        }

        /// <summary>
        /// Acts on a double-clicked marker by its type. Camera markers open live video in the
        /// active viewer; website and sub-map markers open after SwitchToNextAvailableTab; door
        /// markers fire a door open; output markers trigger their output. Unknown ids are ignored.
        /// </summary>
        private void Map_MarkerDoubleClicked(Marker marker, MouseEventArgs e)
        {
            if (marker == null)
            {
                return;
            }

            if (marker is MarkerCamera)
            {
                MarkerCamera camera = marker as MarkerCamera;
                Camera selectedCamera = Builder.CoordinatorDataStore.CameraGet(camera.CameraId);

                if (selectedCamera == null)
                {
                    return;
                }

                CameraOpenLive(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer, selectedCamera, true);
            }
            else if (marker is MarkerWebsite)
            {
                MarkerWebsite website = marker as MarkerWebsite;
                Website webSite = Builder.CoordinatorDataStore.WebSiteGet(website.WebsiteId);

                if (webSite == null)
                {
                    return;
                }

                // Websites are not opened while memory is in the limited range; the user gets a
                // message instead.
                if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
                {
                    MessageBox.Show(CoordinatorText.GetText(TextId.MsgExceededMemoryLimit));
                    return;
                }
                
                SwitchToNextAvailableTab();
                WebsiteAdd(webSite, (AccessControlPanel)null);
                Builder.CoordinatorNavigator.WebsiteUpdate(webSite);
            }
            else if (marker is MarkerSubMap)
            {
                MarkerSubMap subMap = marker as MarkerSubMap;
                TruNavMap map = Builder.CoordinatorDataStore.MapGet(subMap.Id);

                if (map == null)
                {
                    return;
                }

                // MapAdd(map) uses the active viewer, so it runs only after the tab switch.
                SwitchToNextAvailableTab();
                MapAdd(map);
            }
            else if (marker is MarkerDoor)
            {
                (marker as MarkerDoor).FireDoorOpen();
            }
            else if (marker is MarkerAlarmOutput)
            {
                Builder.CoordinatorMapControl.TriggerAlarmOutput(marker as MarkerAlarmOutput);
            }
            else if (marker is MarkerDeviceDigitalOutput)
            {
                Builder.CoordinatorMapControl.TriggerDeviceAlarmOutput(marker as MarkerDeviceDigitalOutput);
            }
        }

        /// <summary>
        /// Toggles between maximizing the map's tile and restoring the layout; ignored in a
        /// single-tile layout.
        /// </summary>
        private void Map_DoubleClicked(MapControl map)
        {
            if (map == null)
            {
                return;
            }

            Tile tile = TileGet(map);
            if(tile.Viewer.LayoutMode == LayoutMode.Single)
            {
                return;
            }
            if (tile.Viewer.IsSingleTileMaximized)
            {
                tile.Viewer.TileRestore();
            }
            else
            {
                tile.Viewer.TileMaximize(tile);
            }
        }

        /// <summary>
        /// Exclusive selection: only the clicked map stays selected.
        /// </summary>
        private void Map_Clicked(MapControl newMap)
        {
            foreach (MapControl map in Maps)
            {
                map.IsSelected = map == newMap;
            }
            foreach (WebsiteControl webSite in Websites)
            {
                webSite.IsSelected = false;
            }
            FireMapViewSelectionChanged();
        }

        /// <summary>
        /// Toggles only this map and leaves other maps as they are, allowing multi-selection;
        /// websites are still deselected.
        /// </summary>
        private void Map_CtrlClicked(MapControl newMap)
        {
            newMap.IsSelected = !newMap.IsSelected;
            foreach (WebsiteControl webSite in Websites)
            {
                webSite.IsSelected = false;
            }
            FireMapViewSelectionChanged();
        }


        /// <summary>
        /// Deletes the marker only after the user answers Yes; markers without a map are ignored.
        /// </summary>
        private void Map_MarkerDeleteRequested(Marker marker)
        {
            if (marker == null)
            {
                return;
            }

            if (marker.Map == null)
            {
                return;
            }

            String message = CoordinatorText.GetText(TextId.MsgAreYouSureYouWantToDeleteTheSelectedMarker);
            String caption = CoordinatorText.GetText(TextId.TitleDeleteMarker);
            if (System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            marker.Map.MarkerDelete(marker);
        }

        /// <summary>
        /// A maximized tile is restored before the map is closed. Exceptions are logged rather than
        /// passed back to the control's event.
        /// </summary>
        private void Map_Closed(MapControl map)
        {   
            
            try 
            {
                Tile tile = TileGet(map);
                if (tile != null)
                {
                    if (tile.Viewer.IsSingleTileMaximized)
                    {
                        tile.Viewer.TileRestore();
                    }
                }
                MapClose(map);       
            } 
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't close map.", ex);
            }
        }

        /// <summary>
        /// Closes one map control: frees its tile, marks its map closed in the navigator, disposes
        /// the control and raises the selection change. Digital output polling stops once Maps is
        /// empty.
        /// </summary>
        public void MapClose(MapControl map)
        {
            if (map == null)
            {
                return;
            }

            Tile tile = TileGet(map);
            TileClose(tile);
            map.Map.IsOpen = false;

            Builder.CoordinatorNavigator.MapUpdate(map.Map);
            map.Dispose();
            FireMapViewSelectionChanged();

            if (Builder.CoordinatorViewer.Maps.Count == 0)
            {
                Builder.CoordinatorDigitalOutputStatus.PollingStop();
            }
        }
        
        /// <summary>
        /// Closes every tile showing this map in every viewer, restoring maximized tiles first.
        /// TileGet is repeated until it finds no more tiles, so every tile showing the same map is
        /// closed.
        /// </summary>
        public void MapClose(TruNavMap map)
        {
            if (map == null)
            {
                return;
            }

            foreach (var viewer in this.TabbedViewer.Viewers)
            {
                if (viewer != null)
                {
                    if (viewer.IsSingleTileMaximized)
                    {
                        viewer.TileRestore();
                    }

                    Tile tile = viewer.TileGet(map);
                    while (tile != null)
                    {
                        TileClose(tile);
                        tile = viewer.TileGet(map);
                    }
                }
            }

            map.IsOpen = false;
            Builder.CoordinatorNavigator.MapUpdate(map);
            FireMapViewSelectionChanged();
        }

        /// <summary>
        /// Compares by map id, so a different map object with the same id counts as open.
        /// </summary>
        public bool IsMapOpened(TruNavMap map)
        {
            foreach (MapControl mapControl in Maps)
            {
                if (mapControl.Map.Id == map.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the new map object into each control showing a map with the same id, then
        /// refreshes the markers.
        /// </summary>
        public void UpdateMap(TruNavMap map)
        {
            foreach (MapControl mapControl in Maps)
            {
                if (map.Id == mapControl.Map.Id)
                {
                    mapControl.Map = map;
                }
            }
            MapRefreshMarkers();
        }
    }
}
