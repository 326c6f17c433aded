/*
 * Shows a fisheye camera as a map marker: the inherited State picks one of three image-list slots,
 * the normalized center and camera ID are written to and read from XML, and a context menu offers
 * Delete and a toggle for the camera's output markers. IsReadOnly decides both whether Delete is
 * visible and, through _isEdit, whether the outputs item may appear when the menu opens. Clicking
 * the outputs item flips a local flag, updates the item's text and passes the flag to the
 * coordinator map control, which does the showing and hiding.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Derives from MarkerCamera, so the highlight timer, SetCenter and the State setter that calls
    /// UpdateImage all come from the base.
    /// </summary>
    public class MarkerCameraFisheye : MarkerCamera
    {
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem ShowCameraDigitalOutputstoolStripMenuItem;
        /// <summary>
        /// Starts false, so the first click of the outputs item requests showing the markers.
        /// </summary>
        bool _showCameraAlarmMarkers = false;
        /// <summary>
        /// Read-only hides Delete. Editable mode also keeps the outputs item hidden (see
        /// ContextMenuStrip_Opening).
        /// </summary>
        public override bool IsReadOnly { set { deleteToolStripMenuItem.Visible = !value; _isEdit = !value; } }
        /// <summary>
        /// Starts true, so the outputs item stays hidden until IsReadOnly is set to true.
        /// </summary>
        bool _isEdit = true;
        /// <summary>
        /// Default constructor; modifies the initial state of the control.
        /// </summary>
        public MarkerCameraFisheye()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the Delete item whose designer text
            // this replaces with the localized one.
            LocalizeControls();
        }

        #region User Interface

        private void LocalizeControls()
        {
            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.Delete);
        }

        protected override void UpdateImage()
        {
            int image;

            // Close maps to image 0, Motion to 1, and Open and Alarm both to 2, so the image list
            // must hold at least three images.
            switch (State)
            {
                case CameraState.Close:
                    image = 0;
                    break;

                case CameraState.Motion:
                    image = 1;
                    break;

                default:
                    image = 2;
                    break;
            }

            pictureBox.Image = imageList.Images[image];
        }

        #endregion

        #region Context Menu Callbacks

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing here removes the marker; it only calls the base's delete request.
            FireMarkerDeleteRequested();
        }

        #endregion

        #region Marker Serialization

        public override string ToXml()
        {
            var xml = new System.Text.StringBuilder();
            xml.Append("<MarkerCameraFisheye>");
            // Both numbers are formatted with the invariant culture, which ParseFloat reads back.
            xml.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>",
                NormalizedCenter.X, NormalizedCenter.Y);
            // The camera ID is written as element text and read back with int.Parse in FromXml; -1
            // is written when no camera has been assigned.
            xml.AppendFormat("<CameraId>{0}</CameraId>", CameraId);
            xml.Append("</MarkerCameraFisheye>");

            return xml.ToString();
        }

        /// <summary>
        /// Reads children by position: Center first, then CameraId, matching the order ToXml
        /// writes. A null node or one without children leaves the marker unchanged. A missing
        /// attribute or an unparsable number throws.
        /// </summary>
        public override void FromXml(XmlNode markerNode)
        {
            if (markerNode == null)
                return;

            if (markerNode.FirstChild == null)
                return;

            // Fetch coordinates
            var centerNode = markerNode.FirstChild;
            float x = ParseFloat(centerNode.Attributes["x"].Value);
            float y = ParseFloat(centerNode.Attributes["y"].Value);
            NormalizedCenter = new System.Drawing.PointF(x, y);

            // Fetch Device ID
            var cameraIdNode = centerNode.NextSibling;
            // Throws if no CameraId sibling follows Center or its text is not an integer; setting
            // CameraId also copies it into Tag.
            CameraId = int.Parse(cameraIdNode.InnerText);

            // If no camera has this ID, Text keeps its previous value.
            Camera camera = Builder.CoordinatorDataStore.CameraGet(CameraId);
            if (null != camera)
            {
                // The label joins the camera's title with its device's title, e.g. "Lobby on
                // Recorder 2".
                Text = string.Format("{0} on {1}", camera.Title, camera.Device.Title);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Slots 0 to 2 all carry the same key name; UpdateImage selects by index, not by key, so
        /// the pictures shown come from the order in the resource stream.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerCameraFisheye));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ShowCameraDigitalOutputstoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            this.pictureBox.Image = global::FenvoBex.TruNav.Client.Properties.Resources.CameraMarker_FisheyeGray;
            this.pictureBox.Size = new System.Drawing.Size(30, 30);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "CameraMarker_FisheyeGray.png");
            this.imageList.Images.SetKeyName(1, "CameraMarker_FisheyeGray.png");
            this.imageList.Images.SetKeyName(2, "CameraMarker_FisheyeGray.png");
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.ShowCameraDigitalOutputstoolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            this.ShowCameraDigitalOutputstoolStripMenuItem.Name = "ShowCameraDigitalOutputstoolStripMenuItem";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ShowCameraDigitalOutputstoolStripMenuItem.Text = "Outputs";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Click += new System.EventHandler(this.ShowCameraDigitalOutputstoolStripMenuItem_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "MarkerCameraFisheye";
            this.Size = new System.Drawing.Size(30, 30);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Flips the flag, relabels the item, then asks the map control to show or hide this
        /// camera's output markers.
        /// </summary>
        void ShowCameraDigitalOutputstoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_showCameraAlarmMarkers)
            {
                _showCameraAlarmMarkers = false;
            }
            else
            {
                _showCameraAlarmMarkers = true;
            }

            SetShowCameraDigitalOutputsContextMenuText();
            Builder.CoordinatorMapControl.ShowCameraDigitalOutputMarkers(Map, this.CameraId, _showCameraAlarmMarkers);
        }

        private void SetShowCameraDigitalOutputsContextMenuText()
        {
            if (_showCameraAlarmMarkers)
            {
                this.ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.HideOutputs);
            } 
            else
            {
                this.ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.ShowOutputs);
            }
        }

        /// <summary>
        /// The outputs item is shown only when the map holds output markers for this camera and the
        /// marker is not editable.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (Map == null || Map.MarkerAlarmOutputs.Count == 0)
            {
                this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }

            // Only markers whose CameraId matches this marker's count; output markers of other
            // cameras on the same map don't make the item visible.
            var alarmOutputMarkers = Map.MarkerAlarmOutputs.Where(m => m.CameraId == CameraId).ToList();
            if (alarmOutputMarkers == null || alarmOutputMarkers.Count == 0 || _isEdit == true)
            {
                this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }

            this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = true;
            // The label is refreshed on each opening so it names the action the next click will
            // take.
            SetShowCameraDigitalOutputsContextMenuText();
        }
    }
}
