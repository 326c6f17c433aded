/*
 * Shows a map image scaled by a magnification inside a scrolling panel, with marker controls laid
 * over it. Setting Map rebuilds the markers from the map's MarkersXml: each element name picks a
 * marker class in CreateMarker, the marker reads its own node, and AddMarker wires its events and
 * puts it on the panel. Reading Map writes the current markers back into MarkersXml. Every marker
 * is kept in both the Markers list and the panel's controls, and changes to magnification and
 * read-only state are pushed down to all of them. Mouse and marker events are re-raised as this
 * control's own events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows a map image with its markers at a magnification. The markers are kept in the map's
    /// MarkersXml, one element per marker named after its class.
    /// </summary>
    public class MapControl : UserControl
    {
        public enum CaptionBarMode
        {
            AlwaysHide,
            Hidden,
            ShowAutomatically,
            Visible
        }

        public delegate void MapHandler(MapControl map);
        public delegate void MarkerHandler(Marker marker);
        public delegate void MarkerMouseHandler(Marker marker, MouseEventArgs e);
        public delegate void MapDeviceHandler(MapControl map, Hal.Device device);

        public event MapHandler Clicked;
        public event MapHandler DoubleClicked;
        public event MapHandler Closed;
        public event MapHandler CtrlClicked;
        public event MapHandler MapMouseUp;
        public event MarkerMouseHandler MarkerDoubleClicked;
        public event MarkerHandler MapMarkerDeleteRequested;
        public event MapDeviceHandler UpdateMarkerOutputStatus;

        public Panel panelMain;
        private Label labelCaption;
        private Map _map;
        /// <summary>
        /// Kept above zero, because the Magnification setter turns zero or negative values into 1.
        /// </summary>
        private float _magnification = 1f;
        private bool _isReadOnly;
        private bool _isSelected;

        public MapControl()
        {
            Markers = new List<Marker>();
            labelCaption = new Label { Dock = DockStyle.Top, Height = 20, BackColor = Color.FromArgb(45, 45, 48), ForeColor = Color.White };
            Button buttonClose = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            // Each event is raised only when something is subscribed, since raising a null
            // delegate would throw.
            buttonClose.Click += (s, e) => { if (Closed != null) Closed(this); };
            labelCaption.Controls.Add(buttonClose);
            panelMain = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            panelMain.Paint += PanelMain_Paint;
            panelMain.MouseClick += (s, e) =>
            {
                // The Ctrl key state at click time picks exactly one of the two events, never
                // both.
                MapHandler handler = (ModifierKeys & Keys.Control) != 0 ? CtrlClicked : Clicked;
                if (handler != null) handler(this);
            };
            panelMain.MouseDoubleClick += (s, e) => { if (DoubleClicked != null) DoubleClicked(this); };
            panelMain.MouseUp += (s, e) => { if (MapMouseUp != null) MapMouseUp(this); };
            // The image is redrawn after a resize so the panel doesn't keep stale pixels.
            panelMain.Resize += (s, e) => panelMain.Invalidate();
            // The panel fills the control, so what is dragged over it is the control's drag.
            panelMain.DragEnter += (s, e) => OnDragEnter(e);
            panelMain.DragOver += (s, e) => OnDragOver(e);
            panelMain.DragDrop += (s, e) => OnDragDrop(e);
            // The panel is added before the caption so the top-docked caption is laid out first
            // and the panel fills what is left.
            Controls.Add(panelMain);
            Controls.Add(labelCaption);
            // The 2-pixel padding leaves an edge of the control's own BackColor showing around the
            // panel; IsSelected sets that color to draw the selection border.
            Padding = new Padding(2);
        }

        #region Properties

        public List<Marker> Markers { get; private set; }

        public List<MarkerCamera> Cameras
        {
            // Builds a new filtered list on each read, so adding to or removing from the result
            // leaves Markers unchanged.
            get { return Markers.OfType<MarkerCamera>().ToList(); }
        }

        public List<MarkerDoor> AccessControlDoors
        {
            get { return Markers.OfType<MarkerDoor>().ToList(); }
        }

        public List<MarkerAlarmOutput> MarkerAlarmOutputs
        {
            get { return Markers.OfType<MarkerAlarmOutput>().ToList(); }
        }

        public List<MarkerDeviceDigitalOutput> MarkerDeviceDigitalOutputs
        {
            get { return Markers.OfType<MarkerDeviceDigitalOutput>().ToList(); }
        }

        public int Id
        {
            // With no map set, the value is -1.
            get { return _map == null ? -1 : _map.Id; }
        }

        public bool IsEdit { get; set; }

        /// <summary>
        /// The caption; the navigator sets it when the map is renamed.
        /// </summary>
        public string Title
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }

        public Color BorderColorSelected { get; set; }

        public Color BorderColorUnselected { get; set; }

        public CaptionBarMode CaptionBarDisplayMode
        {
            // Only ShowAutomatically and Visible show the caption; AlwaysHide and Hidden both hide
            // it.
            set { labelCaption.Visible = value == CaptionBarMode.ShowAutomatically || value == CaptionBarMode.Visible; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                BackColor = value ? BorderColorSelected : BorderColorUnselected;
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                // Markers added later pick the flag up in AddMarker.
                foreach (Marker marker in Markers)
                    marker.IsReadOnly = value;
            }
        }

        public float Magnification
        {
            get { return _magnification; }
            set
            {
                // For example, a 1000 by 800 image at 0.5 gets a scroll area of 500 by 400; the
                // casts truncate fractions.
                _magnification = value <= 0 ? 1f : value;
                foreach (Marker marker in Markers)
                    marker.Magnification = _magnification;
                if (_map != null && _map.Image != null)
                    panelMain.AutoScrollMinSize = new Size((int)(_map.Image.Width * _magnification), (int)(_map.Image.Height * _magnification));
                panelMain.Invalidate();
            }
        }

        /// <summary>
        /// The shown map; reading it writes the current markers back into its MarkersXml.
        /// </summary>
        public Map Map
        {
            get
            {
                if (_map != null)
                {
                    // Each read rebuilds the XML with all markers under one Markers root, the form
                    // RefreshMarkers reads. With no markers, the result is "<Markers></Markers>".
                    StringBuilder xml = new StringBuilder("<Markers>");
                    foreach (Marker marker in Markers)
                        xml.Append(marker.ToXml());
                    xml.Append("</Markers>");
                    _map.MarkersXml = xml.ToString();
                }
                return _map;
            }
            set
            {
                _map = value;
                // A null map clears the caption, and RefreshMarkers then leaves no markers.
                labelCaption.Text = value == null ? "" : value.Title;
                RefreshMarkers();
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the markers from the map's MarkersXml.
        /// </summary>
        public void RefreshMarkers()
        {
            // A snapshot array is iterated because the old markers are removed from the panel and
            // disposed while the list is being cleared.
            foreach (Marker marker in Markers.ToArray())
            {
                panelMain.Controls.Remove(marker);
                marker.Dispose();
            }
            Markers.Clear();
            // This returns before Magnification is reapplied, which is harmless since no markers
            // remain.
            if (_map == null || string.IsNullOrEmpty(_map.MarkersXml))
                return;
            XmlDocument document = new XmlDocument();
            // Accepts XML with or without the Markers root; a bare run of marker elements is
            // wrapped so LoadXml sees a single root element.
            document.LoadXml(_map.MarkersXml.StartsWith("<Markers>") ? _map.MarkersXml : "<Markers>" + _map.MarkersXml + "</Markers>");
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                // Child nodes whose names are not in CreateMarker's list, such as text nodes named
                // "#text", produce null and are skipped.
                Marker marker = CreateMarker(node.Name);
                if (marker == null)
                    continue;
                marker.FromXml(node);
                AddMarker(marker);
            }
            // Reassigning the current value pushes it to the new markers and recomputes the scroll
            // area.
            Magnification = _magnification;
        }

        private static Marker CreateMarker(string name)
        {
            switch (name)
            {
                case "MarkerAlarmOutput": return new MarkerAlarmOutput();
                case "MarkerAnnotation": return new MarkerAnnotation();
                case "MarkerCameraBrick": return new MarkerCameraBrick();
                case "MarkerCameraDome": return new MarkerCameraDome();
                case "MarkerCameraFisheye": return new MarkerCameraFisheye();
                case "MarkerDeviceDigitalOutput": return new MarkerDeviceDigitalOutput();
                case "MarkerDoor": return new MarkerDoor();
                case "MarkerPanel": return new MarkerPanel();
                case "MarkerSubMap": return new MarkerSubMap();
                case "MarkerWebsite": return new MarkerWebsite();
                default: return null;
            }
        }

        /// <summary>
        /// Shared by RefreshMarkers and MarkerAdd, so loaded and dropped markers are wired the same
        /// way.
        /// </summary>
        private void AddMarker(Marker marker)
        {
            marker.Map = this;
            marker.IsReadOnly = _isReadOnly;
            // Marker events are re-raised from this control, so callers subscribe once per map
            // instead of once per marker.
            marker.MarkerDoubleClicked += (m, e) => { if (MarkerDoubleClicked != null) MarkerDoubleClicked(m, e); };
            marker.MarkerDeleteRequested += m => { if (MapMarkerDeleteRequested != null) MapMarkerDeleteRequested(m); };
            Markers.Add(marker);
            panelMain.Controls.Add(marker);
            // The newest marker is drawn above earlier markers and shapes.
            marker.BringToFront();
        }

        /// <summary>
        /// Adds a marker at a screen point.
        /// </summary>
        public void MarkerAdd(Marker marker, Point screenPoint)
        {
            AddMarker(marker);
            Point client = panelMain.PointToClient(screenPoint);
            // AutoScrollPosition is zero or negative, so subtracting it turns a panel point into a
            // content point. For example, scrolled 100 pixels right with a click at client x 50,
            // AutoScrollPosition.X is -100 and the content x is 150.
            marker.SetCenter(new PointF(client.X - panelMain.AutoScrollPosition.X, client.Y - panelMain.AutoScrollPosition.Y), _magnification);
        }

        public void MarkerDelete(Marker marker)
        {
            Markers.Remove(marker);
            panelMain.Controls.Remove(marker);
            // Shapes are added separately through AddShape, so a marker's affected areas are taken
            // off the panel here along with it.
            foreach (Shape shape in marker.AffectedAreas)
                panelMain.Controls.Remove(shape);
            marker.Dispose();
        }

        public void AddShape(Shape shape)
        {
            panelMain.Controls.Add(shape);
        }

        public bool MapContainsScreenPoint(Point screenPoint)
        {
            // Only the panel's area counts, so a point on the caption bar is outside the map.
            return panelMain.RectangleToScreen(panelMain.ClientRectangle).Contains(screenPoint);
        }

        public void ZoomToFit()
        {
            if (_map == null || _map.Image == null || _map.Image.Width == 0 || _map.Image.Height == 0)
                return;
            // The smaller ratio is taken so the whole image fits. For example, an 800 by 600 panel
            // and a 1600 by 900 image give min(0.5, 0.667) = 0.5; the guard above avoids dividing
            // by zero.
            Magnification = Math.Min(panelMain.ClientSize.Width / (float)_map.Image.Width, panelMain.ClientSize.Height / (float)_map.Image.Height);
        }

        public bool ContainsCamera(int cameraId)
        {
            return GetCamera(cameraId) != null;
        }

        public bool ContainsAccessControlPanel(int panelId)
        {
            return Markers.OfType<MarkerPanel>().Any(m => m.PanelId == panelId);
        }

        public bool ContainsAccessControlDoor(int panelId, int doorId)
        {
            // A door is matched by both panel id and door id here, while GetAccessControlDoor
            // matches the door id alone.
            return AccessControlDoors.Any(m => m.ParrentId == panelId && m.DoorId == doorId);
        }

        public bool ContainsWebsite(int websiteId)
        {
            return Markers.OfType<MarkerWebsite>().Any(m => m.WebsiteId == websiteId);
        }

        public bool ContainsSubMap(int mapId)
        {
            return Markers.OfType<MarkerSubMap>().Any(m => m.Id == mapId);
        }

        public MarkerCamera GetCamera(int cameraId)
        {
            // Returns the first marker for the camera, or null when the map has none.
            return Cameras.FirstOrDefault(m => m.CameraId == cameraId);
        }

        public MarkerDoor GetAccessControlDoor(int doorId)
        {
            // When doors on different panels share a door id, the first in Markers order is
            // returned.
            return AccessControlDoors.FirstOrDefault(m => m.DoorId == doorId);
        }

        public void FireUpdateMarkerOutputStatus(MapControl map, Hal.Device device)
        {
            // Lets other code raise this map's event, with the same check for no subscribers.
            if (UpdateMarkerOutputStatus != null)
                UpdateMarkerOutputStatus(map, device);
        }

        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            if (_map == null || _map.Image == null)
                return;
            // The image is drawn at the negative scroll offset and scaled by the magnification,
            // matching the scroll area set in the Magnification setter.
            e.Graphics.DrawImage(_map.Image, panelMain.AutoScrollPosition.X, panelMain.AutoScrollPosition.Y,
                _map.Image.Width * _magnification, _map.Image.Height * _magnification);
        }
    }
}
