/*
 * Shows a dome camera as a map marker whose picture follows the inherited State, and saves and
 * restores its normalized center and camera ID as XML. A context menu offers Delete and a toggle
 * for the camera's output markers. IsReadOnly sets both the Delete item's visibility and the
 * _isEdit flag that the menu's Opening handler checks each time the menu opens. The toggle keeps
 * its own flag, relabels itself and passes the new state to the coordinator map control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client {
    public class MarkerCameraDome : MarkerCamera {
        /// <summary>
        /// Starts false, so the first click of the outputs item asks to show the markers.
        /// </summary>
        private bool _showCameraAlarmMarkers;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ShowCameraDigitalOutputstoolStripMenuItem;

        public override bool IsReadOnly {
            set {
                deleteToolStripMenuItem.Visible = (!value);
                _isEdit = (!value);
            }
        }

        #region Private Members

        /// <summary>
        /// Starts true, so the outputs item stays hidden until IsReadOnly is set to true.
        /// </summary>
        private bool _isEdit = true;

        #endregion

        public MarkerCameraDome() {
            InitializeComponent();
            // Runs after InitializeComponent because the Delete item must already exist; it
            // replaces the designer's "Delete" text.
            LocalizeControls();
        }

        #region Private Members

        private void LocalizeControls() {
            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.DELETE);
        }

        protected override void UpdateImage() {
            // Set the image based on the State.
            int index;

            // Offline maps to image 0, Motion to 1, and Close, Open and Alarm all to 2, so the
            // image list must hold at least three images.
            if (State == CameraState.Offline) {
                index = 0;
            } else if (State == CameraState.Motion) {
                index = 1;
            } else {
                index = 2;
            }

            pictureBox.Image = imageList.Images[index];
        }

        #endregion

        #region UI Event Handlers

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e) {
            FireMarkerDeleteRequested();
        }
        #endregion

        #region ToXml / FromXml

        public override string ToXml() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append("<MarkerCameraDome>");
            // Center is formatted with the invariant culture; the camera ID on the next line uses
            // the overload without a culture.
            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            stringBuilder.AppendFormat("<CameraId>{0}</CameraId>", CameraId);
            stringBuilder.Append("</MarkerCameraDome>");

            return stringBuilder.ToString();
        }

        public override void FromXml(System.Xml.XmlNode markerNode) {
            if (markerNode == null)
                return;

            if (markerNode.FirstChild == null)
                return;

            // Children are read by position, Center first and then CameraId, matching the order
            // ToXml writes; a null node or one without children leaves the marker unchanged.
            System.Xml.XmlNode node = markerNode.FirstChild; // <Center>...</Center>

            // A missing x or y attribute makes the indexer return null, so reading Value throws
            // here.
            float nX = ParseFloat(node.Attributes["x"].Value);
            float nY = ParseFloat(node.Attributes["y"].Value);
            NormalizedCenter = new PointF(nX, nY);

            node = node.NextSibling; // <CameraId>...</CameraId>

            // Throws when no CameraId sibling follows Center or its text is not an integer;
            // setting CameraId also sets Tag.
            CameraId = int.Parse(node.InnerText);
            Hal.Camera camera = Builder.CoordinatorDataStore.CameraGet(CameraId);
            // If no camera has this ID, Text keeps its previous value.
            if (camera != null) {
                Text = String.Format("{0} on {1}", camera.Title, camera.Device.Title);
            }
        }

        #endregion
        private void ShowCameraDigitalOutputstoolStripMenuItem_Click(object sender, EventArgs e) {
            // Flips the flag, relabels the item to offer the opposite action, then asks the map
            // control to show or hide this camera's output markers.
            if (_showCameraAlarmMarkers) {
                _showCameraAlarmMarkers = false;
            } else {
                _showCameraAlarmMarkers = true;
            }
            SetShowCameraDigitalOutputsContextMenuText();
            Builder.CoordinatorMapControl.ShowCameraDigitalOutputMarkers(Map, CameraId, _showCameraAlarmMarkers);
        }

        private void SetShowCameraDigitalOutputsContextMenuText() {
            if (_showCameraAlarmMarkers) {
                ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.HIDE_CAMERA_DIGITAL_OUTPUTS);
            } else {
                ShowCameraDigitalOutputstoolStripMenuItem.Text = CoordinatorText.GetText(TextId.SHOW_CAMERA_DIGITAL_OUTPUTS);
            }
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            // Visibility is worked out again on every opening: hidden when the marker has no map
            // or the map has no output markers at all.
            if (Map == null || Map.MarkerAlarmOutputs.Count == 0) {// Is Marker not on a Map?
                this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }

            List<MarkerAlarmOutput> markerCameraOutputs = Map.MarkerAlarmOutputs.Where(m => m.CameraId == this.CameraId).ToList();

            // Also hidden when none of the map's output markers belongs to this camera, or while
            // the marker is editable.
            if (markerCameraOutputs == null || markerCameraOutputs.Count == 0 || this._isEdit == true) {
                this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = false;
                return;
            }
            this.ShowCameraDigitalOutputstoolStripMenuItem.Visible = true;
            this.SetShowCameraDigitalOutputsContextMenuText();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerCameraDome));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ShowCameraDigitalOutputstoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = global::FenvoBex.TruNav.Client.Properties.Resources.CameraDomeGray;
            this.pictureBox.Size = new System.Drawing.Size(30, 30);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "CameraDomeGray.png");
            this.imageList.Images.SetKeyName(1, "CameraDomeBlue.png");
            this.imageList.Images.SetKeyName(2, "CameraDomeRed.png");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.ShowCameraDigitalOutputstoolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // ShowCameraDigitalOutputstoolStripMenuItem
            // 
            this.ShowCameraDigitalOutputstoolStripMenuItem.Name = "ShowCameraDigitalOutputstoolStripMenuItem";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ShowCameraDigitalOutputstoolStripMenuItem.Text = "Outputs";
            this.ShowCameraDigitalOutputstoolStripMenuItem.Click += new System.EventHandler(this.ShowCameraDigitalOutputstoolStripMenuItem_Click);
            // 
            // MarkerCameraDome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "MarkerCameraDome";
            this.Size = new System.Drawing.Size(30, 30);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
